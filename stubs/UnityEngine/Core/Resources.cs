// Stand-in for Unity's Resources and ScriptableObject: the start program registers the assets
// that Resources.Load answers with; ScriptableObjects get Awake and OnEnable when created.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        internal static void Register(string path, Object asset) { s_Assets[path] = asset; }
        internal static void Clear() { s_Assets.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (!s_Assets.TryGetValue(path, out asset) || Object.IsNull(asset)) return null;
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            var go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return null;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// Unloads nothing and returns an operation already marked complete, while Unity frees
        /// unreferenced assets in the background and completes the operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = string.Empty;
            Engine.RegisterScriptableObject(so);
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    /// <summary>A text file asset; the start program makes one from its text.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }
}
