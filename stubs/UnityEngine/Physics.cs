// Stand-in for Unity's engine, not Unity: boxes aligned with the world axes, their contacts and
// raycasts, and bodies that move by their velocity (there is no gravity and no bounce).
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine;

/// <summary>
/// A shape in the physics; a trigger reports overlaps without a collision.
/// </summary>
public class Collider : Component {
    public bool isTrigger;
}

/// <summary>
/// A box aligned with the world axes around its object's world position.
/// </summary>
public class BoxCollider : Collider {
    public Vector3 center;
    public Vector3 size = new Vector3(1, 1, 1);

    internal Vector3 min => transform.position + center - size * 0.5f;
    internal Vector3 max => transform.position + center + size * 0.5f;
}

/// <summary>
/// What a collision message tells: the other object.
/// </summary>
public class Collision {
    public GameObject gameObject { get; internal set; }
}

/// <summary>
/// A body that moves by its velocity unless kinematic.
/// </summary>
public class Rigidbody : Component {
    public bool isKinematic;
    public Vector3 velocity;
}

/// <summary>
/// Where a ray met a collider.
/// </summary>
public struct RaycastHit {
    public Vector3 point;
    public Collider collider;
    public Transform transform => collider?.transform;
}

/// <summary>
/// Contacts between the active boxes each step, and raycasts against them.
/// </summary>
public static class Physics {
    internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
    internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

    /// <summary>
    /// The pair gets no contact messages.
    /// </summary>
    public static void IgnoreCollision(Collider collider1, Collider collider2)
    {
        ignored.Add((collider1, collider2));
        ignored.Add((collider2, collider1));
    }

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
    {
        return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
    }

    /// <summary>
    /// The nearest box along the direction within maxDistance, leaving out a box that holds the
    /// origin and objects on layer 2 ("Ignore Raycast").
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        N.Vector3 from = origin;
        N.Vector3 way = N.Vector3.Normalize(direction);
        foreach (BoxCollider box in Player.Active<BoxCollider>())
        {
            N.Vector3 min = box.min;
            N.Vector3 max = box.max;
            if (box.gameObject.layer == 2 || N.Vector3.Clamp(from, min, max) == from)
            {
                continue;
            }
            // Slab test: the ray is inside the box between its latest entry into and its earliest
            // exit from the three pairs of faces.
            float enter = 0;
            float leave = maxDistance;
            for (int axis = 0; axis < 3; axis++)
            {
                float near = (min[axis] - from[axis]) / way[axis];
                float far = (max[axis] - from[axis]) / way[axis];
                enter = System.Math.Max(enter, System.Math.Min(near, far));
                leave = System.Math.Min(leave, System.Math.Max(near, far));
            }
            if (enter <= leave)
            {
                maxDistance = enter;
                hitInfo = new RaycastHit { point = from + way * enter, collider = box };
            }
        }
        return hitInfo.collider != null;
    }

    /// <summary>
    /// Moves the bodies, then sends Exit for pairs that parted, Enter for new overlaps and Stay for
    /// lasting ones: trigger messages where either box is a trigger, collision messages otherwise.
    /// </summary>
    internal static void Step(float deltaTime)
    {
        foreach (Rigidbody body in Player.Active<Rigidbody>())
        {
            if (!body.isKinematic)
            {
                body.transform.position += body.velocity * deltaTime;
            }
        }
        List<BoxCollider> boxes = Player.Active<BoxCollider>();
        N.Vector3[] mins = boxes.Select(box => (N.Vector3)box.min).ToArray();
        N.Vector3[] maxes = boxes.Select(box => (N.Vector3)box.max).ToArray();
        HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
        for (int i = 0; i < boxes.Count; i++)
        {
            for (int j = i + 1; j < boxes.Count; j++)
            {
                N.Vector3 overlap = N.Vector3.Min(maxes[i], maxes[j]) - N.Vector3.Max(mins[i], mins[j]);
                if (overlap.X > 0 && overlap.Y > 0 && overlap.Z > 0 && !ignored.Contains((boxes[i], boxes[j])))
                {
                    now.Add((boxes[i], boxes[j]));
                }
            }
        }
        foreach ((BoxCollider a, BoxCollider b) in touching)
        {
            if (!now.Contains((a, b)))
            {
                Send(a, b, "Exit");
            }
        }
        foreach ((BoxCollider a, BoxCollider b) in now)
        {
            Send(a, b, touching.Contains((a, b)) ? "Stay" : "Enter");
        }
        touching = now;
    }

    static void Send(BoxCollider a, BoxCollider b, string phase)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
        a.gameObject.Send(message, trigger ? b : new Collision { gameObject = b.gameObject });
        b.gameObject.Send(message, trigger ? a : new Collision { gameObject = a.gameObject });
    }
}
