using System;
using System.Collections.Generic;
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

    /// <summary>
    /// A line of 0.3 s.
    /// </summary>
    public static Dialogue Line(string text)
    {
        Dialogue d = ScriptableObject.CreateInstance<Dialogue>();
        d.text = text;
        d.duration = 0.3f;
        return d;
    }

    /// <summary>
    /// A new object named name with a T at (x, y); an Interaction gets an empty list of wrong-item conversations.
    /// </summary>
    public static T Place<T>(string name, float x, float y = 1) where T : Component
    {
        T c = new GameObject(name).AddComponent<T>();
        c.transform.position = new Vector3(x, y, 0);
        if (c is Interaction i)
            i.wrongItemConversationMappings = new List<Interaction.Mapping>();
        return c;
    }

    public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>
    /// Puts the pointer at world (x, y), pressed or not, and runs 0.01 s.
    /// </summary>
    public static void Pointer(float x, float y, bool held)
    {
        EngineHost.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)), held);
        Seconds(0.01f);
    }
}
