// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager and Scene (scenes are builders the host registers).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>During a frame the load happens at the end of it; outside a frame at once.</summary>
        public static void LoadScene(string sceneName)
        {
            World.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = World.activeScene };
        }
    }
}
