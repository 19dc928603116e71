// Stand-in for UnityEngine.SceneManagement: scenes are registered by name by the start program
// and built in code when loaded (Hosting/Engine.cs).
using System;
using UnityEngine.Hosting;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        private readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        public int handle { get { return m_Handle; } }
        public string name { get { return Engine.SceneName(m_Handle); } }
        public bool isLoaded { get { return Engine.SceneIsLoaded(m_Handle); } }

        public GameObject[] GetRootGameObjects() { return Engine.SceneRoots(m_Handle); }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Handle == rhs.m_Handle; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Handle != rhs.m_Handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return Engine.SceneCount; } }

        public static Scene GetActiveScene() { return Engine.ActiveScene; }
        public static Scene GetSceneAt(int index) { return Engine.GetSceneAt(index); }
        public static Scene GetSceneByName(string name) { return Engine.GetSceneByName(name); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueSceneLoad(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.QueueSceneLoad(sceneName, mode); }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode) { var h = sceneLoaded; if (h != null) h(scene, mode); }
        internal static void RaiseSceneUnloaded(Scene scene) { var h = sceneUnloaded; if (h != null) h(scene); }
        internal static void RaiseActiveSceneChanged(Scene previous, Scene next) { var h = activeSceneChanged; if (h != null) h(previous, next); }
        internal static void ResetEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
    }
}
