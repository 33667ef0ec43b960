// Stand-in for the Unity engine (UnityEngine): Debug, Gizmos, Application, Resources, WWW, Handheld, AudioSettings, Social (and UnityEngine.SocialPlatforms.IAchievement).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Records into EngineHost.logs / EngineHost.errors; errors go to Console.Error when ENGINE_VERBOSE is set.</summary>
    public static class Debug
    {
        static readonly bool verbose = Environment.GetEnvironmentVariable("ENGINE_VERBOSE") != null;

        public static void Log(object message)
        {
            EngineHost.logs.Add(message == null ? "Null" : message.ToString());
        }

        public static void Log(object message, Object context)
        {
            // The context object is ignored here; Unity uses it to highlight the object in the
            // editor.
            Log(message);
        }

        public static void LogError(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            EngineHost.errors.Add(text);
            if (verbose)
                Console.Error.WriteLine("[engine] " + text);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        /// <summary>Exceptions thrown by engine-called game code land here, as in Unity.</summary>
        public static void LogException(Exception exception)
        {
            LogError(exception.ToString());
        }

        /// <summary>
        /// Nothing is drawn here, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
        {
        }
    }

    /// <summary>Editor drawing: no-ops.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
    }

    public static class Application
    {
        /// <summary>
        /// Always false here, unlike Unity, where it is true inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>Set by EngineHost.SetDataPath; empty means PlayerPrefs are not written.</summary>
        public static string persistentDataPath { get; internal set; } = "";

        public static void LoadLevel(string name)
        {
            World.LoadScene(name);
        }

        /// <summary>Sends OnApplicationQuit to every MonoBehaviour and sets EngineHost.quit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in World.behaviours.ToArray())
                if (!mb.destroyed)
                    World.CallMessage(mb, "OnApplicationQuit");
            EngineHost.quit = true;
        }
    }

    public static class Resources
    {
        /// <summary>The asset registered with EngineHost.AddResource, or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return EngineHost.resources.TryGetValue(path, out Object asset) ? asset as T : null;
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }
    }

    /// <summary>Only "file://" URLs: done one frame later; error is null when the file exists.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly int doneFrame;

        public WWW(string url)
        {
            this.url = url;
            doneFrame = Time.frameCount + 1;
            if (!url.StartsWith("file://"))
                error = "Cannot connect to destination host";
            else if (!File.Exists(url.Substring(7)) && !Directory.Exists(url.Substring(7)))
                error = "Couldn't open file " + url.Substring(7);
        }

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return Time.frameCount >= doneFrame; } }
        public override bool keepWaiting { get { return !isDone; } }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version is ignored and nothing is cached.
            return new WWW(url);
        }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public static class Handheld
    {
        /// <summary>Records the path in EngineHost.movies.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            // No movie plays here and the call returns at once, whereas Unity shows the movie full
            // screen.
            EngineHost.movies.Add(path);
            return true;
        }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// Follows Time.realtimeSinceStartup rather than the audio system's own clock as in Unity.
        /// </summary>
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
    }

    /// <summary>The platform's achievement service: records the id in EngineHost.achievements and answers true.</summary>
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            EngineHost.achievements.Add(achievementID);
            if (callback != null)
                callback(true);
        }

        /// <summary>The achievements recorded so far in this run (EngineHost.achievements), each completed.</summary>
        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback)
        {
            var list = new System.Collections.Generic.List<SocialPlatforms.IAchievement>();
            foreach (string id in EngineHost.achievements)
                list.Add(new SocialPlatforms.Achievement { id = id, percentCompleted = 100.0 });
            callback(list.ToArray());
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    internal class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return percentCompleted >= 100.0; } }
    }
}
