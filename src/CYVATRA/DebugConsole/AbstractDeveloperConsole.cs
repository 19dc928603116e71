/*
 * Draws a full-screen IMGUI developer panel with a Close button, the bundle version and a row of
 * tabs whose contents come from callbacks that subclasses register. Releasing the backslash or
 * caret key toggles the panel, and so does reaching a count of tap-gesture recognitions; OnGUI
 * checks both on every pass. While the panel is open, TouchKit is switched off and a child
 * collider is switched on, and OnAwake starts that collider disabled. Styles are built lazily from
 * the active skin and scaled to the screen width.
 */
using elbeRo.Debugging;

using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace CYVATRA.DebugConsole
{
    [AddComponentMenu("")]
    public class AbstractDeveloperConsole<T> : elbeRo.Singleton.MonoBehaviourSingleton<T> where T : MonoBehaviour, elbeRo.Singleton.ISingleton
    {
        [SerializeField]
        private Font font;
        [SerializeField]
        protected GUISkin customSkin = null;

        /// <summary>
        /// When true, the panel is not drawn even while it is shown, but the key and the tap count
        /// still flip the shown state.
        /// </summary>
        static public bool HideGUI { get; set; }

        protected float sizeFactor;
        protected int defaultFontSize;
        protected GUISkin defaultSkin;

        // Styles
        protected GUIStyle listStyle;
        protected GUIStyle largeLabel;
        protected GUIStyle largeButton;
        protected GUIStyle smallLabel;
        protected GUIStyle largeToggle;
        protected GUIStyle largeTextField;
        protected GUIStyle largeTextArea;

        // List of toolbar entries. Each entry consists of a name for the
        // toolbar button and a delegate/callback for the corresponding
        // draw method
        private List<ToolbarEntry> toolbarEntries = new List<ToolbarEntry>();

        private bool show;
        private int toolbarIndex;

        // for multitouch
        private TKTapRecognizer gesture = null;
        /// <summary>
        /// Static, so recognitions from every instance share one count; each recognition adds one,
        /// and OnGUI toggles the panel and resets the count to zero once it reaches 7.
        /// </summary>
        static private int taps = 0;

        private float native_width = 1920;
        private float native_height = 1080;

        protected override void OnAwake()
        {
            base.OnAwake();

            var c = this.GetComponentInChildren<Collider>();

            if (c)
                c.enabled = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            gesture = new TKTapRecognizer();
            gesture.numberOfTapsRequired = 7;
            gesture.boundaryFrame = new TKRect(0.0f, 0.0f, 50.0f, 50.0f);
            gesture.gestureRecognizedEvent += (g) => { ++taps; };
            TouchKit.addGestureRecognizer(gesture);
        }

        /// <summary>
        /// Unregisters the recognizer added in OnEnable, so a disabled console stops counting taps.
        /// </summary>
        protected virtual void OnDisable()
        {
            TouchKit.removeGestureRecognizer(gesture);
        }

        protected virtual void Show(bool enable)
        {
            show = enable;
            // TouchKit's component is disabled while the panel is open and enabled again when it
            // closes.
            TouchKit.instance.enabled = !enable;

            var c = this.GetComponentInChildren<Collider>();

            if (c)
                c.enabled = show;
        }

        protected virtual void InitStyles()
        {
            // Recomputed on every pass; for example, a 1280 pixel wide screen gives 1280 / 1920 ≈
            // 0.667 and a default font size of round(32 × 0.667) = 21.
            sizeFactor = ((float)Screen.width) / 1920.0f;
            defaultFontSize = Mathf.RoundToInt(32 * sizeFactor);

            // Each style is built only on the first call, from the skin active at that moment, so
            // its scaled font size reflects the screen width of that first pass; a skin font size
            // of 0 stays 0 after scaling.
            if (largeLabel == null)
            {
                largeLabel = new GUIStyle("label");
                largeLabel.fontSize = Mathf.RoundToInt(largeLabel.fontSize * sizeFactor);
            }

            if (largeTextField == null)
            {
                largeTextField = new GUIStyle("textField");
                largeTextField.fontSize = Mathf.RoundToInt(largeTextField.fontSize * sizeFactor);
            }
            if (largeTextArea == null)
            {
                largeTextArea = new GUIStyle("textArea");
                largeTextArea.fontSize = Mathf.RoundToInt(largeTextArea.fontSize * sizeFactor);
            }

            if (largeButton == null)
            {
                largeButton = new GUIStyle("button");
                largeButton.fontSize = Mathf.RoundToInt(largeButton.fontSize * sizeFactor);
            }
            if (smallLabel == null)
            {
                smallLabel = new GUIStyle("label");
                smallLabel.fontSize = Mathf.RoundToInt(smallLabel.fontSize * sizeFactor / 2);
            }
            if (largeToggle == null)
            {
                largeToggle = new GUIStyle("toggle");
                largeToggle.fontSize = Mathf.RoundToInt(largeToggle.fontSize * sizeFactor);
            }

            if (listStyle == null)
            {
                listStyle = new GUIStyle();
                listStyle.normal.textColor = Color.white;
                listStyle.fontSize = Mathf.RoundToInt(listStyle.fontSize * sizeFactor);
                listStyle.onHover.background =
                listStyle.hover.background = new Texture2D(2, 2);
                listStyle.padding.left =
                listStyle.padding.right =
                listStyle.padding.top =
                listStyle.padding.bottom = 1;
            }
        }

        protected virtual void OnGUI()
        {
            // The previous skin is saved because customSkin replaces GUI.skin for this pass, and
            // it is put back at the end so that other OnGUI code keeps its own skin.
            var oldSkin = GUI.skin;

            if (customSkin)
                GUI.skin = customSkin;

            // Called after the custom skin is applied, so the styles built on the first pass copy
            // from that skin.
            InitStyles();

            if (Event.current.type == EventType.KeyUp)
            {
                if (Event.current.keyCode == KeyCode.Backslash || Event.current.keyCode == KeyCode.Caret)
                {
                    Show(!show);

                    // Marking the key event as used and returning keeps other GUI code from also
                    // handling the toggle key, and it skips drawing for this event.
                    Event.current.type = EventType.Used;
                    Event.current.Use();
                    return;
                }
            }

            // A pass toggles at most once, and the counter restarts at zero, so the next toggle
            // needs another seven recognitions.
            if (taps >= 7)
            {
                taps = 0;
                Show(!show);
            }

            if (show && !HideGUI)
            {
                GUILayout.BeginArea(new Rect(0.0f, 0.0f, Screen.width, Screen.height));
                GUILayout.BeginVertical(GUI.skin.window, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));

                GUILayout.BeginHorizontal();

                if (GUILayout.Button("Close", largeButton, GUILayout.ExpandWidth(false)))
                {
                    Show(false);
                }

                GUILayout.FlexibleSpace();

                string version = "v" + elbeRo.Platform.RuntimePlayerSettings.BundleVersion;
                GUILayout.Label(version, largeLabel);

                GUILayout.EndHorizontal();

                elbeRo.Debugging.GUIUtility.DrawSeparator(false, 2);

                // Button labels are rebuilt from the entries on each pass in registration order,
                // and the returned index chooses which entry draws below.
                toolbarIndex = GUILayout.Toolbar(toolbarIndex,
                  toolbarEntries.Select(e => e.name).ToArray(),
                  largeButton);

                // The range check also covers an empty entry list, in which case no tab content is
                // drawn.
                if (toolbarIndex >= 0 && toolbarIndex < toolbarEntries.Count)
                    toolbarEntries[toolbarIndex].drawCallback();

                GUILayout.EndVertical();
                GUILayout.EndArea();
            }

            GUI.skin = oldSkin;
        }

        /// <summary>
        /// Appends a tab; the order of calls sets the button order, and the callback runs inside
        /// the panel's vertical layout on each pass while its tab is selected.
        /// </summary>
        protected void AddToolbarEntry(string name, System.Action drawCallback)
        {
            toolbarEntries.Add(new ToolbarEntry
            {
                name = name,
                drawCallback = drawCallback
            });
        }

        private class ToolbarEntry
        {
            public string name;
            public System.Action drawCallback;
        }
    }
}
