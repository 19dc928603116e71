/*
 * In-game developer overlay, active only in debug builds. On awake it finds every concrete
 * IConsole type in the loaded assemblies, creates one instance of each and starts hidden. Each
 * OnGUI pass applies the custom skin, toggles visibility on an activation key or after enough
 * taps, then draws a full-screen window with a header and one toolbar tab per console, handing the
 * tab's content to that console's OnGUI. A statistics panel with averaged frame time and memory
 * figures is toggled from the header and drawn independently of the window. Consoles are disposed
 * when the component is destroyed.
 */
using elbeRo.Extensions;
using elbeRo.Platform;
using elbeRo.Singleton;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Profiling;

namespace elbeRo.Debugging.Console
{
    /// <summary>
    /// The DeveloperConsole works to be the in-game console used by the programmers. 
    /// </summary>
    [AddComponentMenu("elbeRo/Debugging/Console/Debugging: DeveloperConsole")]
    public sealed class DeveloperConsole : MonoBehaviourSingleton<DeveloperConsole>
    {
        /// <summary>
        /// Either key toggles the console; CheckInput matches them against KeyDown events.
        /// </summary>
        [SerializeField]
        private KeyCode[] activationKeyCode = { KeyCode.Backslash, KeyCode.Caret /* CJK */ };
        /// <summary>
        /// One instance per discovered console type, in discovery order; the toolbar index maps
        /// straight into this list.
        /// </summary>
        private List<IConsole> consoleInstances = new List<IConsole>();

        [SerializeField]
        private Font font;
        [SerializeField]
        private GUISkin customSkin, mobileCustomSkin;

        private bool isVisible;
        private GUISkin CustomSkin
        {
            get
            {
                // The mobile skin is used only when it is assigned and the screen is denser than
                // 500 dpi; otherwise customSkin is used, and it may also be unset.
                return mobileCustomSkin && Screen.dpi > 500 ? mobileCustomSkin : customSkin;
            }
        }

        private int currentToolbarIndex;

        /// <summary>
        /// At 7 or more, the next CheckInput resets this to 0 and toggles the console.
        /// </summary>
        private int taps;
        private TKTapRecognizer gesture;

        private bool showStats = false;
        private StringBuilder stringBuilder = new StringBuilder(400);
        /// <summary>
        /// Ring buffer holding the last 60 frame times, read by DrawStats.
        /// </summary>
        float[] deltaTimes = new float[numSamples];
        int index;
        const int numSamples = 60;  // circular buffer size

        protected override void OnAwake()
        {
            base.OnAwake();

            // make sure that it is disabled if not visible
            var collider = GetComponentInChildren<Collider>();
            if (collider)
                collider.enabled = false;

            var canvasGroup = GetComponentInChildren<CanvasGroup>();
            if (canvasGroup)
            {
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }

            InitializeConsoles();
            InitializeGestures();
        }

        private void InitializeConsoles()
        {
            var consoles = GetConsoles();
            for (int i = 0; i < consoles.Count; ++i)
            {
                // Activator.CreateInstance needs a public parameterless constructor; a console
                // type without one makes this throw, which also ends the rest of OnAwake.
                var o = Activator.CreateInstance(consoles[i]);
                var c = o as IConsole;
                consoleInstances.Add(c);
            }
        }

        private void InitializeGestures()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Outside debug builds the whole GameObject is deactivated, so the console never
            // draws.
            if (!Debug.isDebugBuild)
                gameObject.SetActive(false);
        }

        protected override void OnDestroy()
        {
            // Each console is disposed before the list is cleared and the base teardown runs.
            for (int i = 0; i < consoleInstances.Count; ++i)
            {
                consoleInstances[i].Dispose();
            }
            consoleInstances.Clear();

            base.OnDestroy();
        }

        private void Show(bool enable)
        {
            isVisible = enable;
            // TouchKit is switched off while the console is visible and back on when it is hidden.
            TouchKit.instance.enabled = !enable;

            // ignore ray cast
            var collider = GetComponentInChildren<Collider>();
            if (collider)
                collider.enabled = isVisible;

            var canvasGroup = GetComponentInChildren<CanvasGroup>();
            if (canvasGroup)
            {
                canvasGroup.interactable = isVisible;
                canvasGroup.blocksRaycasts = isVisible;
            }
        }

        private GUIStyle GetCustomStyle(string name)
        {
            if (CustomSkin)
            {
                return CustomSkin.GetStyle(name);
            }
            return null;
        }

        private void OnGUI()
        {
            // The skin is swapped for this pass and restored at the end, so other OnGUI code keeps
            // its own skin.
            var backupGUI = GUI.skin;
            if (CustomSkin)
            {
                GUI.skin = CustomSkin;
            }

            // Input is checked before drawing, so a toggle takes effect in the same pass.
            CheckInput();

            if (isVisible)
            {
                DrawDebugConsole();
            }
            if (showStats)
            {
                DrawStats();
            }

            GUI.skin = backupGUI;
        }

        private void CheckInput()
        {
            if (Event.current.type == EventType.KeyDown &&
                 activationKeyCode.Contains(Event.current.keyCode))
            {
                Show(!isVisible);
                // The key event is consumed, so other GUI controls do not also handle the toggle
                // key.
                Event.current.type = EventType.Ignore;
                Event.current.Use();
            }
            else if (taps >= 7)
            {
                taps = 0;
                Show(!isVisible);
            }
        }

        private void DrawDebugConsole()
        {
            var safeRect = new Rect(0, 0, Screen.width, Screen.height);
            using (new GUILayout.AreaScope(safeRect))
            {
                using (new GUILayout.VerticalScope(GUI.skin.window, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true)))
                {
                    DrawHeader();
                    GUIUtility.DrawSeparator(false, 2f);
                    DrawToolbar();
                }
            }
        }

        private void DrawHeader()
        {
            using (new GUILayout.HorizontalScope())
            {
                DrawCloseButton();
                GUILayout.FlexibleSpace();
                DrawVersionNumber();
            }
        }

        private void DrawCloseButton()
        {
            if (GUILayout.Button("Close", GUILayout.ExpandWidth(false)))
            {
                Show(false);
            }

            if (GUILayout.Button("Toggle Stats"))
            {
                ShowStats(!showStats);
            }
        }

        private void DrawVersionNumber()
        {
            var versionData = "v" + RuntimePlayerSettings.BundleVersion;
            GUILayout.Label(versionData);
        }

        private void DrawToolbar()
        {
            // One tab per console, labelled by Name. The bounds check covers an empty console
            // list, where the toolbar index is not a valid slot.
            currentToolbarIndex = GUILayout.Toolbar(currentToolbarIndex, consoleInstances.Select(e => e.Name).ToArray());
            if (currentToolbarIndex >= 0 && currentToolbarIndex < consoleInstances.Count)
            {
                consoleInstances[currentToolbarIndex].OnGUI();
            }
        }

        /// <summary>
        /// Scans every loaded assembly for concrete classes implementing IConsole. An assembly
        /// whose GetTypes throws is logged and skipped, so none of its consoles are found.
        /// </summary>
        private static List<Type> GetConsoles()
        {
            var list = new List<Type>();

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    var assemblyTypes = assembly.GetTypes();
                    for (var i = 0; i < assemblyTypes.Length; ++i)
                    {
                        if (typeof(IConsole).IsAssignableFrom(assemblyTypes[i]) && !assemblyTypes[i].IsInterface && !assemblyTypes[i].IsAbstract)
                        {
                            list.Add(assemblyTypes[i]);
                        }
                    }
                }
                catch (Exception)
                {
                    Debug.Log(string.Format("Developer Console failed to get types from {0}.", assembly.FullName));
                }
            }

            return list;
        }

        public void ShowStats(bool show)
        {
            showStats = show;
        }

        private void DrawStats()
        {
            // Sample code for "averaging" out frame times
            deltaTimes[index++] = Time.unscaledDeltaTime;
            // Wraps the write position: after slot 59 is written, index becomes 0.
            index %= numSamples;
            float deltaTime = 0.0f;
            for (int n = 0; n < numSamples; ++n)
            {
                deltaTime += deltaTimes[n];
            }
            // All 60 slots are averaged, including slots not yet written. After only 3 frames of
            // 0.02 s the average is 0.001 s, which reads 1000 FPS until the buffer fills. Samples
            // are taken per DrawStats call, and Unity can call OnGUI more than once per frame.
            deltaTime /= numSamples;

            // A 300x120 panel placed 10 px from the right edge and 19 px from the top.
            var safeRect = new Rect(Screen.width - 300 - 10, 19, 300, 120);
            using (new GUILayout.AreaScope(safeRect, "Statistics", GUI.skin.window))
            {
                GUILayout.Label("Graphics:");
                // Max guards against a zero average; an average of 0.02 s shows 50.0 FPS (20.0ms).
                string label = string.Format("{0:F1} FPS ({1:F1}ms)", 1.0f / Mathf.Max(deltaTime, 0.00001f), deltaTime * 1000.0f);
                GUI.Label(new Rect(170, 19, 120, 20), label);

                stringBuilder.Clear();
                // Profiler values are in bytes, and dividing by 1024*1024 gives MB: 52428800 bytes
                // shows 50.00 MB.
                stringBuilder.Append(string.Format("  Mono Heap Size: {0:F2} MB\n", (float)Profiler.GetMonoHeapSize() / (1024.0f * 1024.0f)));
                stringBuilder.Append(string.Format("  Total Allocated Memory: {0:F2} MB\n", (float)Profiler.GetTotalAllocatedMemory() / (1024.0f * 1024.0f)));
                stringBuilder.Append(string.Format("  Reserved Memory: {0:F2} MB\n", (float)Profiler.GetTotalReservedMemory() / (1024.0f * 1024.0f)));
                stringBuilder.Append(string.Format("  Unused Reserved Memory: {0:F2} MB\n", (float)Profiler.GetTotalUnusedReservedMemory() / (1024.0f * 1024.0f)));
                GUILayout.Label(stringBuilder.ToString());
            }
        }
    }
}
