// Stand-in for the Unity engine's scene loading, not the engine itself: the host builds each scene's
// objects by name, and Engine loads the asked-for scene at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Set by the host: builds the objects of the named scene, as the editor saved them.
        /// </summary>
        public static Action<string> sceneBuilder;
        private static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }

        internal static void Build(string sceneName)
        {
            active.name = sceneName;
            sceneBuilder(sceneName);
        }
    }
}
