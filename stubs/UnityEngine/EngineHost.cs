// Stand-in for the Unity engine (UnityEngine): EngineHost, the stand-in's own host class (not a Unity name) that tests and the example drive.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static readonly List<string> logs = new List<string>();
        public static readonly List<string> errors = new List<string>();
        public static readonly List<string> loadedScenes = new List<string>();
        public static readonly List<string> achievements = new List<string>();
        public static readonly List<string> movies = new List<string>();

        /// <summary>Layer names for LayerMask.NameToLayer; the host may add its own.</summary>
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears scenes, resources, input, time,
        /// logs, the random seed and the other stand-ins' host settings; PlayerPrefs are read again from the data folder.</summary>
        public static void Reset()
        {
            World.Reset();
            Physics.Clear();
            resources.Clear();
            Input.Reset();
            Time.Reset();
            Screen.width = 1280;
            Screen.height = 720;
            Random.InitState(0);
            logs.Clear();
            errors.Clear();
            loadedScenes.Clear();
            achievements.Clear();
            movies.Clear();
            quit = false;
            // The other stand-ins' host settings and records belong to the world too.
            GooglePlayDownloader.isAndroid = false;
            GooglePlayDownloader.expansionPath = null;
            GooglePlayDownloader.fetchRequests = 0;
            NGUITools.soundVolume = 1f;
            SmtpRelay.sent.Clear();
            PlayerPrefs.Load();
        }

        /// <summary>Sets Application.persistentDataPath (PlayerPrefs live there) and reads PlayerPrefs from it.</summary>
        public static void SetDataPath(string folder)
        {
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = folder;
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build)
        {
            World.scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            World.LoadScene(name);
        }

        /// <summary>Adds objects to the current scene; their Awake/OnEnable run after the builder returns.</summary>
        public static void Build(Action build)
        {
            World.Build(build);
        }

        /// <summary>Takes the object (and its children) out of the scene: no life cycle; Instantiate clones it.
        /// Call it before adding components, or inside Build.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            World.MakeAsset(go);
            return go;
        }

        /// <summary>One frame: time, input, Start, triggers, Update, coroutines, Invoke, LateUpdate,
        /// end-of-frame coroutines, audio time, destroys, then a requested scene load.</summary>
        public static void Step(float deltaTime)
        {
            World.Step(deltaTime);
        }

        public static void Step(int frames, float deltaTime)
        {
            for (int i = 0; i < frames; i++)
                World.Step(deltaTime);
        }

        /// <summary>Mouse button 0 for the next frames: position in pixels and whether it is held.</summary>
        public static void SetPointer(Vector2 pixels, bool held)
        {
            Input.nextPointer = pixels;
            Input.nextHeld = held;
        }

        /// <summary>The fingers down from the next frame on (fingerId, position); phase and deltaPosition are worked out.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.nextTouches = (Touch[])touches.Clone();
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
                Input.nextKeys.Add(key);
            else
                Input.nextKeys.Remove(key);
        }

        public static void AddResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        /// <summary>The scene's live objects (not prefabs), for inspection.</summary>
        public static IReadOnlyList<GameObject> objects { get { return World.objects; } }
    }
}
