// Stand-in for the Unity engine's SceneManager: the host lists the scenes in build order and builds
// each scene's objects when sceneLoaded is raised. Not Unity.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get { return SceneManager.buildScenes[buildIndex]; } }
    }

    public static class SceneManager
    {
        /// <summary>Host: the scene names in build order.</summary>
        public static string[] buildScenes = new string[0];
        /// <summary>Host: raised after a load, to build the scene's objects.</summary>
        public static event Action<Scene> sceneLoaded;
        private static int active;
        internal static int? toLoad;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { toLoad = sceneBuildIndex; }
        public static void LoadScene(string sceneName) { toLoad = Array.IndexOf(buildScenes, sceneName); }

        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }

        internal static void Loaded()
        {
            active = toLoad.Value;
            toLoad = null;
            sceneLoaded?.Invoke(GetActiveScene());
        }

        internal static void Reset()
        {
            active = 0;
            toLoad = null;
            sceneLoaded = null;
        }
    }
}
