// Stand-in for Unity's engine, not Unity: the scene's objects, their hierarchy and components.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

/// <summary>
/// An object of the scene: a name, a tag, a layer, a transform and its components.
/// </summary>
public class GameObject {
    internal static readonly List<GameObject> all = new List<GameObject>();
    readonly List<Component> components = new List<Component>();
    public string name;
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    /// <summary>
    /// Active when it and every parent are active.
    /// </summary>
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    /// <summary>
    /// Calls the named method, public or private, on each script of an active object, as Unity
    /// sends its messages.
    /// </summary>
    internal void Send(string method, object argument)
    {
        if (activeInHierarchy)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                script.Call(method, argument);
            }
        }
    }
}

/// <summary>
/// A part of a GameObject.
/// </summary>
public class Component {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponents<T>() => gameObject.GetComponents<T>();

    public override string ToString() => name + " (" + GetType().FullName + ")";
}

/// <summary>
/// Place and turn in the hierarchy; the world values come from the parents'.
/// </summary>
public class Transform : Component {
    Transform parentTransform;
    readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public N.Quaternion localRotation = N.Quaternion.Identity;

    /// <summary>
    /// Setting the parent keeps the world position and rotation, as Unity does.
    /// </summary>
    public Transform parent
    {
        get => parentTransform;
        set => SetParent(value);
    }

    public void SetParent(Transform newParent)
    {
        Vector3 worldPosition = position;
        N.Quaternion worldRotation = rotation;
        parentTransform?.children.Remove(this);
        parentTransform = newParent;
        newParent?.children.Add(this);
        position = worldPosition;
        rotation = worldRotation;
    }

    public N.Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : N.Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + (Vector3)N.Vector3.Transform(localPosition, parent.rotation);
        set => localPosition = parent == null ? value : N.Vector3.Transform(value - parent.position, N.Quaternion.Inverse(parent.rotation));
    }

    public Vector3 forward => N.Vector3.Transform(N.Vector3.UnitZ, rotation);

    /// <summary>
    /// Turns about the object's own axes by degrees, in Unity's order: Z, then X, then Y.
    /// </summary>
    public void Rotate(Vector3 eulers)
    {
        const float radians = System.MathF.PI / 180;
        localRotation *= N.Quaternion.CreateFromYawPitchRoll(eulers.y * radians, eulers.x * radians, eulers.z * radians);
    }

    /// <summary>
    /// A direct child by name, an inactive one too.
    /// </summary>
    public Transform FindChild(string name) => children.Find(child => child.name == name);
}

/// <summary>
/// Base of the scripts; the player loop and the physics find their methods by name.
/// </summary>
public class MonoBehaviour : Component {
    static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
    internal bool awoken;
    internal bool started;

    internal void Call(string method, params object[] arguments)
    {
        if (!methods.TryGetValue((GetType(), method), out MethodInfo found))
        {
            found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            methods[(GetType(), method)] = found;
        }
        found?.Invoke(this, arguments);
    }
}
