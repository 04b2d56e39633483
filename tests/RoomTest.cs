using System;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in's world is one, like Unity's, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the example's room, new, and the log that the scripts and sounds write.
/// </summary>
public abstract class RoomTest {
    protected readonly Scene room = new Scene();
    readonly StringWriter log = new StringWriter();

    protected RoomTest()
    {
        Console.SetOut(log);
    }

    /// <summary>
    /// How many times sounds whose clip names start with the given text have played.
    /// </summary>
    protected int Plays(string clip)
    {
        return log.ToString().Split('\n').Count(line => line.Contains(" plays " + clip));
    }
}
