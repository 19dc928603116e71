// The host side of the engine stand-in: it keeps the live objects, runs their messages in
// Unity's order frame by frame (Awake, OnEnable, Start, FixedUpdate, Update, coroutines,
// Invoke, LateUpdate, OnGUI, end of frame, OnDisable, OnDestroy), clones objects for
// Instantiate and loads the scenes that the start program registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine.Hosting
{
    public static class Engine
    {
        private class SceneData
        {
            public int Handle;
            public string Name;
            public int BuildIndex;
            public bool IsLoaded;
        }

        private sealed class BuildScope : IDisposable
        {
            public void Dispose() { EndBuild(); }
        }

        private sealed class AssetScope : IDisposable
        {
            public void Dispose() { s_AssetDepth--; }
        }

        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Object> s_Pending = new List<Object>();
        private static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        private static readonly List<string> s_SceneOrder = new List<string>();
        private static readonly List<SceneData> s_Scenes = new List<SceneData>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        private static int s_BuildDepth;
        private static int s_AssetDepth;
        private static int s_NextSceneHandle;
        private static SceneData s_ActiveScene;
        private static SceneData s_LoadingScene;
        private static SceneData s_DontDestroyScene;
        private static float s_FixedAccumulator;
        private static bool s_InEndOfFrame;

        /// <summary>The length of one frame in unscaled seconds.</summary>
        public static float FrameTime = 0.02f;

        /// <summary>Set by Application.Quit; the start program ends on it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs after each fixed step's FixedUpdate: where physics steps.</summary>
        public static event Action FixedStep;

        /// <summary>Runs where Unity calls OnGUI, once per frame.</summary>
        public static event Action GUIPhase;

        /// <summary>Runs at the very end of each frame.</summary>
        public static event Action FrameEnded;

        // ------------------------------------------------------------------ setup

        /// <summary>Registers a scene by name: the action builds what the scene holds.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!s_SceneBuilders.ContainsKey(name)) s_SceneOrder.Add(name);
            s_SceneBuilders[name] = build;
        }

        /// <summary>Makes an object answer Resources.Load(path).</summary>
        public static void RegisterResource(string path, Object asset) { Resources.Register(path, asset); }

        /// <summary>
        /// Everything created inside the scope gets its Awake and OnEnable when the scope ends,
        /// as a scene's objects do once the whole scene is loaded.
        /// </summary>
        public static IDisposable Building()
        {
            s_BuildDepth++;
            return new BuildScope();
        }

        /// <summary>GameObjects created inside the scope are assets (prefabs): they run nothing.</summary>
        public static IDisposable Assets()
        {
            s_AssetDepth++;
            return new AssetScope();
        }

        /// <summary>Loads the first scene at once (as the player starts) and runs the first frame.</summary>
        public static void Boot(string firstScene)
        {
            LoadNow(firstScene, LoadSceneMode.Single);
            Step();
        }

        /// <summary>Forgets every object, scene, resource, preference cache and clock (between tests).</summary>
        public static void Reset()
        {
            foreach (var go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.transform != null && go.transform.parent == null) DestroyNow(go);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            // Assets are gone too, so that singletons caching one (loaded from Resources) load again.
            foreach (var so in s_ScriptableObjects) so.m_Destroyed = true;
            s_ScriptableObjects.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_Pending.Clear();
            s_SceneBuilders.Clear();
            s_SceneOrder.Clear();
            s_Scenes.Clear();
            s_PendingLoads.Clear();
            s_BuildDepth = 0;
            s_AssetDepth = 0;
            s_ActiveScene = null;
            s_LoadingScene = null;
            s_DontDestroyScene = null;
            s_FixedAccumulator = 0f;
            FixedStep = null;
            GUIPhase = null;
            FrameEnded = null;
            QuitRequested = false;
            Resources.Clear();
            PlayerPrefs.Reload();
            Time.Reset();
            Input.Reset();
            HostGUI.Reset();
            Application.ResetState();
            SceneManager.ResetEvents();
        }

        // ------------------------------------------------------------------ frames

        /// <summary>Runs a number of frames.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Runs frames until the given game time in seconds has passed.</summary>
        public static void RunSeconds(float seconds)
        {
            Run(Mathf.CeilToInt(seconds / FrameTime));
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            ProcessSceneLoads();
            Time.BeginFrame(FrameTime);

            s_FixedAccumulator += Time.deltaTime;
            int steps = 0;
            // Catch-up is capped at five fixed steps per frame, a fixed count in this stub, while
            // Unity limits catch-up through Time.maximumDeltaTime instead; any time left over
            // stays in the accumulator for later frames.
            while (s_FixedAccumulator >= Time.fixedDeltaTime && steps < 5)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                Time.BeginFixed();
                ProcessStarts();
                ForEachRunning("FixedUpdate");
                if (FixedStep != null) FixedStep();
                RunCoroutines(typeof(WaitForFixedUpdate));
                Time.EndFixed();
            }

            ProcessStarts();
            Input.BeginFrame();
            ForEachRunning("Update");
            RunCoroutines(null);
            ForEachRunning("LateUpdate");
            HostGUI.BeginPass();
            // OnGUI runs once per frame here, while Unity calls it several times per frame, once
            // for each GUI event such as Layout and Repaint.
            ForEachRunning("OnGUI");
            HostGUI.EndPass();
            if (GUIPhase != null) GUIPhase();
            s_InEndOfFrame = true;
            RunCoroutines(typeof(WaitForEndOfFrame));
            s_InEndOfFrame = false;
            ProcessDestroyQueue();
            Input.EndFrame();
            if (FrameEnded != null) FrameEnded();
        }

        /// <summary>Ends the game as Unity does on quit: OnApplicationQuit, then PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            Application.isQuitting = true;
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && !IsAsset(mb.gameObject)) Call(mb, "OnApplicationQuit", null, false);
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        private static void ForEachRunning(string message)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                Call(mb, message, null, false);
            }
        }

        private static void ProcessStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (var mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_Awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.m_Started = true;
                    any = true;
                    Call(mb, "Start", null, false);
                }
                if (!any) break;
            }
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        // ------------------------------------------------------------------ registration and lifecycle

        internal static void RegisterGameObject(GameObject go)
        {
            go.m_IsAssetRoot = s_AssetDepth > 0;
            go.m_Scene = CurrentSceneForNewObjects();
            s_GameObjects.Add(go);
        }

        internal static void RegisterScriptableObject(ScriptableObject so)
        {
            s_ScriptableObjects.Add(so);
            if (s_BuildDepth > 0) { s_Pending.Add(so); return; }
            Call(so, "Awake", null, false);
            Call(so, "OnEnable", null, false);
        }

        private static Scene CurrentSceneForNewObjects()
        {
            SceneData data = s_LoadingScene ?? s_ActiveScene;
            return data == null ? default(Scene) : new Scene(data.Handle);
        }

        internal static bool IsAsset(GameObject go)
        {
            if (go == null) return false;
            Transform t = go.transform;
            return t == null ? go.m_IsAssetRoot : t.root.gameObject.m_IsAssetRoot;
        }

        internal static void OnComponentAdded(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb == null) return;
            s_Behaviours.Add(mb);
            if (IsAsset(mb.gameObject)) return;
            if (s_BuildDepth > 0) { s_Pending.Add(mb); return; }
            if (mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        private static void Awaken(MonoBehaviour mb)
        {
            if (mb.m_Awoken || mb.m_Destroyed) return;
            mb.m_Awoken = true;
            Call(mb, "Awake", null, false);
            if (!mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable", null, false);
            }
        }

        private static void EndBuild()
        {
            if (--s_BuildDepth > 0) return;
            while (s_Pending.Count > 0)
            {
                var pending = s_Pending.ToArray();
                s_Pending.Clear();
                foreach (var o in pending)
                {
                    var mb = o as MonoBehaviour;
                    if (mb != null)
                    {
                        if (!mb.m_Destroyed && !IsAsset(mb.gameObject) && mb.gameObject.activeInHierarchy) Awaken(mb);
                    }
                    else if (!o.m_Destroyed)
                    {
                        Call(o, "Awake", null, false);
                        Call(o, "OnEnable", null, false);
                    }
                }
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject root, bool isActive)
        {
            if (IsAsset(root)) return;
            foreach (var go in WalkObjects(root, true))
            {
                foreach (var c in go.m_Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    if (isActive)
                    {
                        if (!go.activeInHierarchy) continue;
                        if (s_BuildDepth > 0 && !mb.m_Awoken) continue;
                        if (!mb.m_Awoken) Awaken(mb);
                        else if (mb.enabled && !mb.m_OnEnableCalled)
                        {
                            mb.m_OnEnableCalled = true;
                            Call(mb, "OnEnable", null, false);
                        }
                    }
                    else if (mb.m_OnEnableCalled)
                    {
                        mb.m_OnEnableCalled = false;
                        Call(mb, "OnDisable", null, false);
                        StopCoroutines(mb, co => true);
                    }
                }
            }
        }

        internal static void OnBehaviourEnabledChanged(Behaviour behaviour)
        {
            var mb = behaviour as MonoBehaviour;
            if (mb == null || mb.gameObject == null || !mb.m_Awoken || IsAsset(mb.gameObject) || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable", null, false);
            }
            else if (!mb.enabled && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable", null, false);
            }
        }

        internal static void OnParentChanged(Transform t, bool wasActive)
        {
            bool isActive = t.gameObject.activeInHierarchy;
            if (wasActive != isActive) OnHierarchyActiveChanged(t.gameObject, isActive);
            if (isActive && !IsAsset(t.gameObject))
                foreach (var go in WalkObjects(t.gameObject, false)) SendMessageTo(go, "OnTransformParentChanged", null);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go == null) return;
            if (s_DontDestroyScene == null)
            {
                s_DontDestroyScene = new SceneData { Handle = ++s_NextSceneHandle, Name = "DontDestroyOnLoad", BuildIndex = -1, IsLoaded = true };
            }
            // In Unity a child object is not kept: Unity logs a warning that DontDestroyOnLoad
            // only works for root objects and does nothing. This stub instead moves the child's
            // whole root hierarchy into the DontDestroyOnLoad scene.
            go.transform.root.gameObject.m_Scene = new Scene(s_DontDestroyScene.Handle);
        }

        // ------------------------------------------------------------------ destroying

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void ProcessDestroyQueue()
        {
            if (s_DestroyQueue.Count == 0) return;
            var due = s_DestroyQueue.FindAll(e => e.Value <= Time.time);
            s_DestroyQueue.RemoveAll(e => e.Value <= Time.time);
            foreach (var entry in due) DestroyNow(entry.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) OnHierarchyActiveChanged(go, false);
                var objects = new List<GameObject>(WalkObjects(go, true));
                foreach (var g in objects)
                {
                    foreach (var c in g.m_Components.ToArray())
                    {
                        var mb = c as MonoBehaviour;
                        if (mb != null)
                        {
                            StopCoroutines(mb, co => true);
                            if (mb.m_Awoken && !IsAsset(g)) Call(mb, "OnDestroy", null, false);
                        }
                    }
                }
                foreach (var g in objects)
                {
                    foreach (var c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
                s_GameObjects.RemoveAll(g => g.m_Destroyed);
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                var mb = component as MonoBehaviour;
                if (mb != null && !IsAsset(mb.gameObject))
                {
                    StopCoroutines(mb, co => true);
                    if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable", null, false); }
                    if (mb.m_Awoken) Call(mb, "OnDestroy", null, false);
                }
                component.m_Destroyed = true;
                if (component.gameObject != null) component.gameObject.m_Components.Remove(component);
                return;
            }
            var so = obj as ScriptableObject;
            if (so != null)
            {
                Call(so, "OnDisable", null, false);
                Call(so, "OnDestroy", null, false);
                s_ScriptableObjects.Remove(so);
            }
            obj.m_Destroyed = true;
        }

        // ------------------------------------------------------------------ queries

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (var go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && !IsAsset(go)) yield return go;
        }

        internal static IEnumerable<GameObject> WalkObjects(GameObject root, bool includeInactive)
        {
            if (root == null || root.m_Destroyed || (!includeInactive && !root.activeInHierarchy)) yield break;
            yield return root;
            foreach (var child in root.transform.m_Children.ToArray())
                foreach (var go in WalkObjects(child.gameObject, includeInactive))
                    yield return go;
        }

        internal static IEnumerable<Component> Walk(GameObject root, bool includeInactive, Type type)
        {
            foreach (var go in WalkObjects(root, includeInactive))
                foreach (var c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            var result = new List<Object>();
            if (type == typeof(GameObject))
            {
                foreach (var go in LiveGameObjects()) if (includeInactive || go.activeInHierarchy) result.Add(go);
                return result;
            }
            if (type.IsInterface || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (var go in LiveGameObjects())
                {
                    if (!includeInactive && !go.activeInHierarchy) continue;
                    foreach (var c in go.m_Components)
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
                }
            }
            if (type.IsInterface || !typeof(Component).IsAssignableFrom(type))
            {
                foreach (var so in s_ScriptableObjects.ToArray())
                    if (!so.m_Destroyed && type.IsInstanceOfType(so)) result.Add(so);
            }
            return result;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (var go in LiveGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (slash < 0)
                {
                    if (go.name == path) return go;
                }
                else if (go.transform.parent == null && go.name == path.Substring(0, slash))
                {
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        // ------------------------------------------------------------------ messages

        private static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            var list = new List<MethodInfo>();
            var seen = new HashSet<int>();
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int count = m.GetParameters().Length;
                    if (count > 1 || !seen.Add(count)) continue;
                    list.Add(m);
                }
            }
            found = list.ToArray();
            byName[name] = found;
            return found;
        }

        private static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg)
        {
            MethodInfo none = null;
            foreach (var m in Methods(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                if (!hasArg) continue;
                Type p = ps[0].ParameterType;
                if (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg)) return m;
            }
            return none;
        }

        /// <summary>Calls a message on an object; true when it had a method of that name.</summary>
        internal static bool Call(Object target, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg, hasArg);
            if (m == null) return false;
            object result = null;
            try
            {
                result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            var routine = result as IEnumerator;
            var mb = target as MonoBehaviour;
            // Any message whose method returns an IEnumerator is started as a coroutine here, even
            // Update and the like. Unity runs only some messages, such as Start, as coroutines.
            if (routine != null && mb != null && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine, name);
            return true;
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (var c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                received |= Call(mb, name, value, true);
            }
            return received;
        }

        /// <summary>Sends a message to every live MonoBehaviour (as Unity does for OnApplicationFocus and the like).</summary>
        public static void SendToAll(string name, object value = null)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken && !IsAsset(mb.gameObject)) Call(mb, name, value, value != null);
        }

        // ------------------------------------------------------------------ coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { c.m_Done = true; break; }
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    c.m_Done = true;
                    break;
                }
                if (c.m_Done) break;
                if (!more) { c.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.m_Stack.Push((IEnumerator)y); continue; }
                var inner = y as Coroutine;
                if (inner != null && inner.m_Done) continue;
                c.m_Wait = y;
                c.m_ResumeFrame = Time.frameCount + 1;
                var seconds = y as WaitForSeconds;
                if (seconds != null) c.m_WakeTime = Time.time + seconds.m_Seconds;
                if (y is WaitForEndOfFrame && !s_InEndOfFrame) c.m_ResumeFrame = Time.frameCount;
                return;
            }
            s_Coroutines.Remove(c);
        }

        private static bool IsReady(Coroutine c, Type phase)
        {
            object w = c.m_Wait;
            if (phase != null) return w != null && w.GetType() == phase && Time.frameCount >= c.m_ResumeFrame - (phase == typeof(WaitForFixedUpdate) ? 1 : 0);
            if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.m_WakeTime;
            var inner = w as Coroutine;
            if (inner != null) return inner.m_Done;
            var op = w as AsyncOperation;
            if (op != null) return op.isDone;
            return Time.frameCount >= c.m_ResumeFrame;
        }

        private static void RunCoroutines(Type phase)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) { s_Coroutines.Remove(c); continue; }
                if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                    continue;
                }
                if (IsReady(c, phase)) Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Owner != owner || !match(c)) continue;
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        // ------------------------------------------------------------------ scenes

        internal static Scene ActiveScene { get { return s_ActiveScene == null ? default(Scene) : new Scene(s_ActiveScene.Handle); } }
        internal static int SceneCount { get { return s_Scenes.FindAll(s => s.IsLoaded).Count; } }

        internal static Scene GetSceneAt(int index)
        {
            var loaded = s_Scenes.FindAll(s => s.IsLoaded);
            return new Scene(loaded[index].Handle);
        }

        internal static Scene GetSceneByName(string name)
        {
            var data = s_Scenes.Find(s => s.IsLoaded && s.Name == name);
            return data == null ? default(Scene) : new Scene(data.Handle);
        }

        private static SceneData SceneFor(int handle)
        {
            if (s_DontDestroyScene != null && s_DontDestroyScene.Handle == handle) return s_DontDestroyScene;
            return s_Scenes.Find(s => s.Handle == handle);
        }

        internal static string SceneName(int handle) { var d = SceneFor(handle); return d == null ? null : d.Name; }
        internal static bool SceneIsLoaded(int handle) { var d = SceneFor(handle); return d != null && d.IsLoaded; }

        internal static GameObject[] SceneRoots(int handle)
        {
            var list = new List<GameObject>();
            foreach (var go in LiveGameObjects())
                if (go.transform.parent == null && go.m_Scene.handle == handle) list.Add(go);
            return list.ToArray();
        }

        internal static AsyncOperation QueueSceneLoad(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation { m_Mode = mode };
            s_PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        private static void Unload(SceneData data)
        {
            foreach (var root in SceneRoots(data.Handle)) DestroyNow(root);
            data.IsLoaded = false;
            if (s_ActiveScene == data) s_ActiveScene = s_Scenes.Find(s => s.IsLoaded);
            SceneManager.RaiseSceneUnloaded(new Scene(data.Handle));
        }

        private static void ProcessSceneLoads()
        {
            while (s_PendingLoads.Count > 0)
            {
                var next = s_PendingLoads[0];
                // Every queued load that is allowed to activate finishes all at once at the start
                // of the next Step. In Unity, an asynchronous load takes a varying number of
                // frames.
                if (!next.Value.allowSceneActivation) { next.Value.progress = 0.9f; return; }
                s_PendingLoads.RemoveAt(0);
                LoadNow(next.Key, next.Value.m_Mode);
                next.Value.Complete();
            }
        }

        private static void LoadNow(string name, LoadSceneMode mode)
        {
            Action build;
            if (!s_SceneBuilders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var loaded in s_Scenes.FindAll(s => s.IsLoaded)) Unload(loaded);
            var data = new SceneData { Handle = ++s_NextSceneHandle, Name = name, BuildIndex = s_SceneOrder.IndexOf(name), IsLoaded = true };
            s_Scenes.Add(data);
            if (mode == LoadSceneMode.Single || s_ActiveScene == null) s_ActiveScene = data;
            Debug.Log("Loading scene '" + name + "' (" + mode + ")");
            SceneData previousLoading = s_LoadingScene;
            s_LoadingScene = data;
            using (Building())
            {
                try
                {
                    build();
                }
                finally
                {
                    s_LoadingScene = previousLoading;
                }
            }
            if (mode == LoadSceneMode.Single) SendToAll("OnLevelWasLoaded", data.BuildIndex);
            SceneManager.RaiseSceneLoaded(new Scene(data.Handle), mode);
        }

        // ------------------------------------------------------------------ cloning (Instantiate)

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            var component = original as Component;
            if (go == null && component != null) go = component.gameObject;
            if (go != null)
            {
                var map = new Dictionary<object, object>(new ReferenceComparer());
                s_BuildDepth++;
                GameObject copy;
                try
                {
                    copy = CloneTree(go, map);
                    copy.name = go.name + "(Clone)";
                    Transform t = copy.transform;
                    if (parent != null)
                    {
                        t.m_Parent = parent;
                        parent.m_Children.Add(t);
                        if (worldSpace && position == null) { t.position = go.transform.position; t.rotation = go.transform.rotation; }
                    }
                    else
                    {
                        t.m_LocalPosition = go.transform.position;
                        t.m_LocalRotation = go.transform.rotation;
                    }
                    if (position != null) t.position = position.Value;
                    if (rotation != null) t.rotation = rotation.Value;
                    foreach (var pair in new List<KeyValuePair<object, object>>(map))
                        if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
                    foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    {
                        var mb = pair.Value as MonoBehaviour;
                        if (mb != null) { s_Behaviours.Add(mb); s_Pending.Add(mb); }
                    }
                }
                finally
                {
                    EndBuild();
                }
                return component != null ? (Object)map[component] : copy;
            }
            var so = original as ScriptableObject;
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, clone, new Dictionary<object, object>(new ReferenceComparer()), 0);
            clone.name = original.name + "(Clone)";
            if (so != null) RegisterScriptableObject((ScriptableObject)clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (var c in source.m_Components)
            {
                if (c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(nc);
                map[c] = nc;
                var t = nc as Transform;
                if (t != null)
                {
                    var st = (Transform)c;
                    copy.SetTransform(t);
                    t.m_LocalPosition = st.m_LocalPosition;
                    t.m_LocalRotation = st.m_LocalRotation;
                    t.m_LocalScale = st.m_LocalScale;
                    CopyFields(st, t, map, 0);
                }
            }
            foreach (var child in source.transform.m_Children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        private static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.Assembly == typeof(Engine).Assembly && t.IsValueType) return true;
            return t.IsSerializable || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerializedField(f)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            var obj = value as Object;
            if (obj != null)
            {
                object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth));
                return list;
            }
            // Past a nesting depth of seven, a plain serializable class instance is shared with
            // the original instead of copied. Unity's serializer uses its own limit of ten levels.
            if (t.IsValueType || depth >= 7 || !IsSerializableType(t)) return value;
            object instance;
            try { instance = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { instance = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
        }
    }
}
