// Stand-in for Unity's engine, not Unity: vectors, colours and gradients.
using System;
using N = System.Numerics;

namespace UnityEngine;

/// <summary>
/// A two-value vector, such as a touchpad's position.
/// </summary>
public record struct Vector2(float x, float y);

/// <summary>
/// A point or direction in the world.
/// </summary>
public record struct Vector3(float x, float y, float z) {
    public Vector3(float x, float y) : this(x, y, 0) { }

    public float magnitude => ((N.Vector3)this).Length();

    public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);

    public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);

    public static Vector3 operator *(Vector3 a, float d) => N.Vector3.Multiply(a, d);

    public static Vector3 operator /(Vector3 a, float d) => N.Vector3.Divide(a, d);

    public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);

    public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

    /// <summary>
    /// Moves current toward target by at most maxDistanceDelta, never past it.
    /// </summary>
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 gap = target - current;
        return gap.magnitude <= maxDistanceDelta ? target : current + gap * (maxDistanceDelta / gap.magnitude);
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

/// <summary>
/// A colour with alpha, each part 0 to 1.
/// </summary>
public record struct Color(float r, float g, float b, float a = 1) {
    public static Color red => new Color(1, 0, 0);
    public static Color blue => new Color(0, 0, 1);
    public static Color white => new Color(1, 1, 1);

    /// <summary>
    /// The colour t of the way from a to b, with t clamped to 0..1.
    /// </summary>
    public static Color Lerp(Color a, Color b, float t)
    {
        t = Math.Clamp(t, 0, 1);
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

/// <summary>
/// A colour key of a gradient: the colour at a time from 0 to 1.
/// </summary>
public record struct GradientColorKey(Color color, float time);

/// <summary>
/// Colours along 0 to 1, interpolated linearly between keys sorted by time.
/// </summary>
public class Gradient {
    public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };

    /// <summary>
    /// The colour at time, clamped to the first and last keys.
    /// </summary>
    public Color Evaluate(float time)
    {
        GradientColorKey before = colorKeys[0];
        foreach (GradientColorKey key in colorKeys)
        {
            if (key.time >= time)
            {
                return key.time == before.time ? key.color : Color.Lerp(before.color, key.color, (time - before.time) / (key.time - before.time));
            }
            before = key;
        }
        return before.color;
    }
}
