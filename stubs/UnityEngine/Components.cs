// Stand-in for Unity's engine, not Unity: materials, renderers and sound. Nothing is drawn, and a
// sound played is a line in the log.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Colour properties by name; color is "_Color".
/// </summary>
public class Material {
    readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

    public Color color
    {
        get => GetColor("_Color");
        set => SetColor("_Color", value);
    }

    public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;

    public void SetColor(string name, Color value)
    {
        colors[name] = value;
    }
}

/// <summary>
/// Shows an object with its own material.
/// </summary>
public class Renderer : Component {
    public bool enabled = true;
    public Material material { get; } = new Material();
}

/// <summary>
/// Renderer of a mesh.
/// </summary>
public class MeshRenderer : Renderer { }

/// <summary>
/// Renderer of a sprite.
/// </summary>
public class SpriteRenderer : Renderer { }

/// <summary>
/// A line between two points.
/// </summary>
public class LineRenderer : Renderer {
    readonly Vector3[] positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position)
    {
        positions[index] = position;
    }

    public Vector3 GetPosition(int index) => positions[index];
}

/// <summary>
/// A named sound; the stand-in's clips are silent.
/// </summary>
public class AudioClip {
    public string name;
}

/// <summary>
/// Plays its clip at its volume: with no speaker here, a play is one line through Debug.Log.
/// </summary>
public class AudioSource : Component {
    float level = 1;
    public AudioClip clip;

    /// <summary>
    /// Clamped to 0..1, as Unity does.
    /// </summary>
    public float volume
    {
        get => level;
        set => level = Math.Clamp(value, 0, 1);
    }

    public void Play()
    {
        Debug.Log(name + " plays " + clip?.name + " at volume " + volume);
    }
}
