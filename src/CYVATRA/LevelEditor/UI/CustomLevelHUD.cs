/*
 * Drives the in-play HUD for a custom level. It mirrors the level controller's current trickset on
 * a row of buttons and a label, lets the player switch tricksets or stop the show, and runs a
 * finger-pointer tutorial during the editor's play-mode tutorial step. OnEnable subscribes to the
 * level controller's trickset started and finished events and to the button clicks, and OnDisable
 * removes the same handlers, so the two must stay paired. A trickset change goes out through the
 * show runtime's Controller as a "CurrentTrickset" int followed by a "ChangeTrickset" trigger. It
 * comes back through the level controller events, which repaint the buttons and switch on ticks.
 */
using elbeRo;
using elbeRo.Extensions;
using CYVATRA;
using CYVATRA.Game.Dolphin;
using CYVATRA.Show;
using CYVATRA.Show.Tricks;
using CYVATRA.UI.Menu;
using UnityEngine;

namespace CYVATRA.LevelEditor.UI
{
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Custom Level HUD")]
    public class CustomLevelHUD : AbstractHUDMenu
    {
        // =====================================================================
        // #FIELDS
        // =====================================================================
        #region Fields

        [SerializeField, Header("Buttons")]
        private GameObject stopButton;
        /// <summary>
        /// A button's position in this array is its trickset index. The click handler sends the
        /// position of the clicked button, and the change handler highlights the entry whose
        /// position equals CurrentTricksetIndex.
        /// </summary>
        [SerializeField]
        private GameObject[] tricksetButtons;
        /// <summary>
        /// Ticks are matched to buttons by index. Null entries are allowed and are skipped wherever
        /// ticks are switched.
        /// </summary>
        [SerializeField]
        private GameObject[] tricksetTicks;
        /// <summary>
        /// Input blocker for the play-mode tutorial step. OnEnable raises it to depth 10 with its
        /// collider on during that step, and otherwise drops it to depth -1 with the collider off.
        /// </summary>
        [SerializeField]
        private UIWidget blocker;

        [SerializeField]
        private Color highlightColor;
        [SerializeField]
        private Color defaultColor;

        [SerializeField]
        private UILabel currentTrickLabel;



        private EditorHUD.ShareState shareState;

        private bool loadingBarFinished;
        private SaveData currentLevel;

        /// <summary>
        /// Looping finger tween. Once created it is never set back to null in this class, so later
        /// enables do not start a second one.
        /// </summary>
        private GoTween tutorialTween;
        #endregion
        // =====================================================================
        // #FRAMEWORK
        // =====================================================================
        #region Framework

        protected override void Awake()
        {
            base.Awake();

            // Setup buttons.
            if (stopButton) { UIEventListener.Get(stopButton).onClick = HandleStopButtonClickEvent; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The (bool) cast uses Unity's object truth test, so a destroyed runtime also counts
            // as absent and no events are hooked.
            if ((bool)ShowRuntimeManager.CurrentShowRuntime)
            {
                ShowRuntimeManager.CurrentShowRuntime.LevelController.OnTricksetStarted += HandleCustomTricksetChangedEvent;
                ShowRuntimeManager.CurrentShowRuntime.LevelController.OnFinishedTrickset += HandleCustomTricksetCompletedEvent;
            }

            // Added with += here and removed with -= in OnDisable, so repeated enable/disable
            // cycles do not stack handlers.
            for (int i = 0; i < tricksetButtons.Length; ++i)
            {
                UIEventListener.Get(tricksetButtons[i]).onClick += HandleTricksetButtonClickEvent;
            }

            // The tutorial branch runs only while the editor tutorial is unfinished and sits at
            // its play-mode step.
            if (!Utilities.TutorialCompleted && Utilities.tutorialStep == Utilities.LevelEditorTutorialStep.Playmode)
            {
                if (blocker)
                {
                    blocker.depth = 10;
                    blocker.GetComponent<Collider>().enabled = true;
                }

                var target = FindObjectOfType<Objective>();

                var points = new Vector3[2];
                // Both ends of the path are converted from world positions using the main follow
                // camera's Camera. The path runs from the dolphin to the objective.
                points[0] = Utilities.TransformWorldObjectPosition(Dolphin.Instance.transform, FollowPanCYVATRA.main.GetComponent<Camera>());
                points[1] = Utilities.TransformWorldObjectPosition(target.transform, FollowPanCYVATRA.main.GetComponent<Camera>());

                if (CYVATRA.UI.UIFingerOverlay.Instance && tutorialTween == null)
                {
                    CYVATRA.UI.UIFingerOverlay.Instance.cachedTransform.position = points[0];
                    CYVATRA.UI.UIFingerOverlay.Show(CYVATRA.UI.UIFingerOverlay.Orientation.BottomRight);

                    var spline = new GoSpline(points);
                    // Moves the finger along the two-point spline over 2 seconds with sine easing.
                    // Iterations -1 with RestartFromBeginning loops it endlessly, jumping back to
                    // the dolphin at the start of each cycle.
                    tutorialTween = Go.to(CYVATRA.UI.UIFingerOverlay.Instance.cachedTransform, 2.0f, new GoTweenConfig().positionPath(spline, false, GoLookAtType.None, null).setEaseType(GoEaseType.SineInOut).setIterations(-1, GoLoopType.RestartFromBeginning));
                }

                var controls = Dolphin.Instance.GetComponent<DolphinControls>();
                // Hooks the dolphin's input so the first input hides the finger; see
                // HandleTutorialInput.
                if (controls) { controls.OnInput += HandleTutorialInput; }
            }
            else
            {
                if (blocker)
                {
                    blocker.depth = -1;
                    blocker.GetComponent<Collider>().enabled = false;
                }
            }

            // Paints the buttons and label for the current trickset right away, rather than
            // waiting for the next trickset started event.
            HandleCustomTricksetChangedEvent();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if ((bool)ShowRuntimeManager.CurrentShowRuntime)
            {
                ShowRuntimeManager.CurrentShowRuntime.LevelController.OnTricksetStarted -= HandleCustomTricksetChangedEvent;
                ShowRuntimeManager.CurrentShowRuntime.LevelController.OnFinishedTrickset -= HandleCustomTricksetCompletedEvent;
            }

            for (int i = 0; i < tricksetButtons.Length; ++i)
            {
                UIEventListener.Get(tricksetButtons[i]).onClick -= HandleTricksetButtonClickEvent;
            }
        }

        /// <summary>
        /// Clears every completion tick. Ticks switched on by the completed handler otherwise stay
        /// on.
        /// </summary>
        public void HideAllTicks()
        {
            for (int i = 0; i < tricksetTicks.Length; i++)
            {
                if (tricksetTicks[i] != null) { tricksetTicks[i].SetActive(false); }
            }
        }

        /// <summary>
        /// Hides the finger and then unsubscribes itself, so only the first input after the
        /// tutorial branch in OnEnable reacts.
        /// </summary>
        void HandleTutorialInput()
        {
            CYVATRA.UI.UIFingerOverlay.Hide();
            var controls = Dolphin.Instance.GetComponent<DolphinControls>();
            if (controls)
            {
                controls.OnInput -= HandleTutorialInput;
            }
        }

        void HandleStopButtonClickEvent(GameObject go)
        {
            // Cancels only while the dolphin accepts input and the movie bars are hidden. Clicks
            // at any other time are ignored.
            if (Dolphin.Instance.Controls.InputEnabled && !CYVATRA.UI.MovieBars.AreVisible)
            {
                // Cancel the recording.
                ShowRuntimeManager.CurrentShowRuntime.CancelShow();
            }
        }

        void HandleTricksetButtonClickEvent(GameObject go)
        {
            if (Dolphin.Instance.Controls.InputEnabled)
            {
                // The index defaults to 0 and the loop has no break. A GameObject not found in the
                // array selects trickset 0, and if the same object appeared twice, the last index
                // would win.
                var trickset = 0;

                for (var i = 0; i < tricksetButtons.Length; ++i)
                {
                    if (tricksetButtons[i] == go)
                    {
                        trickset = i;
                    }
                }

                // Only the change is requested here. Buttons and label repaint in
                // HandleCustomTricksetChangedEvent once the level controller raises its trickset
                // started event.
                ShowRuntimeManager.CurrentShowRuntime.Controller.SetInt("CurrentTrickset", trickset);
                ShowRuntimeManager.CurrentShowRuntime.Controller.SetTrigger("ChangeTrickset");
            }
        }

        private void HandleCustomTricksetChangedEvent()
        {
            var trickset = ShowRuntimeManager.CurrentShowRuntime.LevelController.CurrentTricksetIndex;

            for (int i = 0; i < tricksetButtons.Length; ++i)
            {
                // The active trickset's button has its collider off, so it cannot be clicked
                // again. It is also the only one given highlightColor.
                tricksetButtons[i].GetComponent<Collider>().enabled = i != trickset;

                UISprite s = tricksetButtons[i].GetComponent<UISprite>();
                if (s != null)
                {
                    s.color = (trickset == i) ? highlightColor : defaultColor;
                }
            }

            // During the play-mode tutorial step, reaching any trickset after the first (index >
            // 0) points a pushing finger at the stop button and brings it forward.
            if (trickset > 0 && !Utilities.TutorialCompleted && Utilities.tutorialStep == Utilities.LevelEditorTutorialStep.Playmode)
            {
                // Shifts the stop button by -100 on local z. The shift is applied again on every
                // call that meets the condition above.
                stopButton.transform.localPosition -= new Vector3(0.0f, 0.0f, 100.0f);

                //Bring the exit button in front of the rest of the menu, to the point that you can't even click menu buttons when it's visible.
                UIWidget[] w = stopButton.GetComponentsInChildren<UIWidget>(true);
                CYVATRA.UI.UIFingerOverlay.Show(stopButton, CYVATRA.UI.UIFingerOverlay.Offset.None, CYVATRA.UI.UIFingerOverlay.Orientation.TopLeft, CYVATRA.UI.UIFingerOverlay.FingerAnimation.Pushing);
                for (int i = 0; i < w.Length; i++)
                {
                    // Raises each child widget's depth by 10, including inactive children because
                    // GetComponentsInChildren is called with true.
                    w[i].depth += 10;
                }
            }

            // Uses the localized trickset text when Settings provides a loca id, otherwise a
            // built-in English template. In both cases {TRICK} is substituted below.
            string txt = !string.IsNullOrEmpty(Settings.CurrentTricksetLoca) ? elbeRo.Localization.Localizer.Get(Settings.CurrentTricksetLoca) : "Trick: {TRICK}";

            // Turns the zero-based index into a number clamped to 1..4. Index 0 shows 1, index 2
            // shows 3, and index 6 still shows 4.
            int displayedTrickset = Mathf.Clamp(trickset + 1, 1, 4);
            currentTrickLabel.text = txt.Substitute("{TRICK}", displayedTrickset.ToString());
        }

        private void HandleCustomTricksetCompletedEvent()
        {
            var trickset = ShowRuntimeManager.CurrentShowRuntime.LevelController.CurrentTricksetIndex;

            // Only the tick at CurrentTricksetIndex is switched on. Others are left untouched, so
            // tricksets finished earlier keep their ticks until HideAllTicks.
            for (int i = 0; i < tricksetButtons.Length; ++i)
            {
                if (i == trickset)
                {
                    if (tricksetTicks[i] != null)
                    {
                        tricksetTicks[i].SetActive(true);
                    }
                }
            }
        }
        protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            // Back navigation replays a click on the stop button via NGUI's OnClick message. It
            // reaches HandleStopButtonClickEvent through the listener set in Awake and passes the
            // same checks.
            stopButton.SendMessage("OnClick");
        }
        #endregion
        // =====================================================================
    }
}
