using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Coroutine = elbeRo.General.Coroutine;

namespace elbeRo.Utilities
{
    /// <summary>
    /// Loads scenes asynchronously, tells listeners when a load starts, exposes the progress for
    /// loading bars and calls back with the scene name once the load is done.
    /// </summary>
    public static class SceneUtility
    {
        /// <summary>
        /// Raised with the scene name just before a load starts.
        /// </summary>
        public static event Action<string> OnStartLoadLevel;

        /// <summary>
        /// The running load, or null when none is running.
        /// </summary>
        public static AsyncOperation LoadOperation { get; private set; }

        /// <summary>
        /// Progress of the running load from 0 to 1; 0 when none is running.
        /// </summary>
        public static float LoadingProgress
        {
            get { return LoadOperation != null ? LoadOperation.progress : 0f; }
        }

        public static void LoadScene(string sceneName, Action<string> onLoadComplete = null, LoadSceneMode mode = LoadSceneMode.Single, bool unloadUnusedAssets = true)
        {
            Coroutine.Create(LoadSceneInternal(sceneName, onLoadComplete, mode, unloadUnusedAssets, 0f));
        }

        /// <summary>
        /// Waits the given real seconds (so that a loading screen can show) and then loads.
        /// </summary>
        public static void LoadScene(string sceneName, Action<string> onLoadComplete, float delay)
        {
            Coroutine.Create(LoadSceneInternal(sceneName, onLoadComplete, LoadSceneMode.Single, true, delay));
        }

        private static IEnumerator LoadSceneInternal(string sceneName, Action<string> onLoadComplete, LoadSceneMode mode, bool unloadUnusedAssets, float delay)
        {
            if (delay > 0f)
            {
                yield return new WaitForSecondsRealtime(delay);
            }

            if (OnStartLoadLevel != null)
            {
                OnStartLoadLevel(sceneName);
            }

            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, mode);
            LoadOperation = operation;
            while (!operation.isDone)
            {
                yield return null;
            }
            if (LoadOperation == operation)
            {
                LoadOperation = null;
            }

            if (unloadUnusedAssets)
            {
                yield return Resources.UnloadUnusedAssets();
            }

            if (onLoadComplete != null)
            {
                onLoadComplete(sceneName);
            }
        }
    }
}
