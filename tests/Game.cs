/*
 * Test helper: every test starts the game afresh, as a new start of the app would: its own
 * preferences folder, an empty engine, and the statics that a new process would not carry over.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>Empties the engine and points the preferences at a new folder.</summary>
    public static string Fresh()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
        Environment.SetEnvironmentVariable("OFFLINE", null);
        Environment.SetEnvironmentVariable("HIDE_REWARD", null);
        Engine.Reset();
        return path;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }
}
