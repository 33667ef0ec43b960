using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts each test in an empty world with its own data folder, and loads scenes built in code.
/// </summary>
public static class TestWorld
{
    public const float frame = Program.frameTime;

    public static void Begin()
    {
        EngineHost.Reset();
        EngineHost.SetDataPath(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid()));
    }

    /// <summary>
    /// Registers the scene, loads it and runs its first frame (Awake, Start).
    /// </summary>
    public static void Load(string name, Action build)
    {
        EngineHost.RegisterScene(name, build);
        EngineHost.LoadScene(name);
        EngineHost.Step(frame);
    }

    public static void Seconds(float seconds)
    {
        EngineHost.Step(Mathf.CeilToInt(seconds / frame), frame);
    }
}
