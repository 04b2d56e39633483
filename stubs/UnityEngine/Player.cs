// Stand-in for Unity's engine, not Unity: time, the log and the player loop that the host runs
// once a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// The frame's time, advanced by the player loop.
/// </summary>
public static class Time {
    internal static double now;

    public static float time => (float)now;
    public static float deltaTime { get; internal set; }
    public static int frameCount { get; internal set; }
}

/// <summary>
/// The log, written to standard output.
/// </summary>
public static class Debug {
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

/// <summary>
/// The player loop: the host calls Frame once a frame.
/// </summary>
public static class Player {
    /// <summary>
    /// Advances the time, gives new scripts Awake then Start, and runs FixedUpdate, the physics
    /// step and Update on every script of an active object.
    /// </summary>
    public static void Frame(float deltaTime)
    {
        Time.frameCount++;
        Time.deltaTime = deltaTime;
        Time.now += deltaTime;
        List<MonoBehaviour> scripts = Active<MonoBehaviour>();
        foreach (MonoBehaviour script in scripts.Where(script => !script.awoken))
        {
            script.awoken = true;
            script.Call("Awake");
        }
        foreach (MonoBehaviour script in scripts.Where(script => !script.started))
        {
            script.started = true;
            script.Call("Start");
        }
        Run(scripts, "FixedUpdate");
        Physics.Step(deltaTime);
        Run(scripts, "Update");
    }

    /// <summary>
    /// Unloads the scene: its objects, contacts and time, before another is built.
    /// </summary>
    public static void Clear()
    {
        GameObject.all.Clear();
        Physics.ignored.Clear();
        Physics.touching.Clear();
        Time.now = 0;
    }

    internal static List<T> Active<T>() => GameObject.all.Where(made => made.activeInHierarchy).SelectMany(made => made.GetComponents<T>()).ToList();

    static void Run(List<MonoBehaviour> scripts, string method)
    {
        foreach (MonoBehaviour script in scripts.Where(script => script.gameObject.activeInHierarchy))
        {
            script.Call(method);
        }
    }
}
