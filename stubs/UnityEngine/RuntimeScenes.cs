// Stand-in for the Unity engine: scene management (SceneManager, Scene, LoadSceneMode).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal SceneData m_data;
        internal Scene(SceneData data) { m_data = data; }

        public string name { get { return m_data != null ? m_data.name : null; } }
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene is built and woken (Awake, OnEnable), before Start.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseSceneLoaded(Scene s, LoadSceneMode mode) { sceneLoaded?.Invoke(s, mode); }

        public static Scene GetActiveScene() { return new Scene(Engine.s_activeScene); }

        /// <summary>Loads at the end of the current frame (at once outside a frame).</summary>
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName, mode, true); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Engine.HasScene(sceneName)) { Engine.LoadNow(sceneName, mode); return null; }
            var op = new AsyncOperation();
            op.m_load = () => Engine.LoadNow(sceneName, mode);
            Engine.s_asyncOps.Add(op);
            return op;
        }
    }
}
