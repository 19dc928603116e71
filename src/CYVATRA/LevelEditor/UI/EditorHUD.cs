/*
 * Runs the level editor's on-screen controls: it lays out trick objects per trickset, switches
 * between tricksets, drives the first-run placement tutorial, and saves, tests or leaves the
 * level. On enable it clears every trickset, rebuilds world and UI items from
 * Utilities.CurrentEditorLevel, and then activates one pair of drop zones: an Arena trickset
 * transform and the matching TrickDropZone under this HUD, both indexed by trickset number.
 * currentObjectAmount counts objects per trickset and, together with ValidateTrickset, decides
 * which trickset hooks are shown, whether a test may start, and which buttons get hint fingers.
 * SaveLevel turns the Arena tricksets into a SaveData and SpawnTricksFromLevel reads one back.
 * Update polls a share state to choose between returning to the main menu and showing a failure
 * dialogue.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using elbeRo.Utilities;
using elbeRo.Pooling;
using elbeRo.Audio;
using elbeRo.General;
using elbeRo.Platform;
using elbeRo.UI.Window;
using elbeRo.Localization;
using elbeRo.Extensions;
using CYVATRA.LevelEditor.Tricks;
using CYVATRA.UI;
using CYVATRA.UI.Menu;
using CYVATRA.Level;
using CYVATRA.LevelEditor.UI.Listings;
using CYVATRA.LevelEditor.UI.DragDrop;
using CYVATRA.LevelEditor.UI.Dialogues;
using CYVATRA.LevelEditor.UI.Buttons;

namespace CYVATRA.LevelEditor.UI
{
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Editor HUD")]
    public sealed class EditorHUD : UIMDSMenu
    {
        #region Public Enums

        /// <summary>
        /// Progress of sharing a level, read each frame in Update to set the loading dialogue's
        /// background state and to pick the follow-up once loadingBarFinished is true.
        /// </summary>
        public enum ShareState
        {
            None,
            Success,
            Failed,
            In_Progress
        }

        #endregion

        #region Serialized Inspector Members

        /// <summary>
        /// Covers the HUD while the tutorial runs; OnEnable shows it only when the tutorial is not
        /// completed, and TutorialFinished hides it.
        /// </summary>
        [SerializeField]
        private GameObject blocker = null;
        [SerializeField]
        private Transform specialOverlayPanel = default(Transform);
        [SerializeField]
        private Transform tutorialPanel = default(Transform);
        [SerializeField]
        private UILabel tutorialLabel = null;
        [SerializeField]
        private GameObject backButton = null;
        [SerializeField]
        private GameObject selectWorldButton = null;
        [SerializeField]
        private GameObject testLevelButton = null;
        [SerializeField]
        private GameObject activeEditorDropZone = null;
        [SerializeField]
        private GameObject activeUIDropZone = null;
        /// <summary>
        /// Buttons that pick a trickset; Awake wires every one to HandleTricksetButtonClickedEvent,
        /// and each needs a TricksetButton component whose Id indexes Arena tricksets and
        /// dropZones.
        /// </summary>
        [SerializeField]
        private List<GameObject> tricksetButtons = null;
        /// <summary>
        /// Per-trickset indicators; CheckEmptyTricksets uses them only when this list has the same
        /// count as tricksetButtons.
        /// </summary>
        [SerializeField]
        private List<GameObject> tricksetButtonHooks = null;
        /// <summary>
        /// Hint fingers shown by ShowEmptyTricksets on trickset buttons that fail validation; index
        /// i matches tricksetButtons[i] and currentObjectAmount[i].
        /// </summary>
        [SerializeField]
        private List<TutorialFinger> tricksetFingerAnimations = null;
        [SerializeField]
        private GameObject grid = null;
        [SerializeField]
        private UIScrollView scrollView = null;
        [SerializeField]
        private Color highlightColor = default(Color);
        [SerializeField]
        private Color defaultColor = default(Color);
        [SerializeField]
        private UILabel currentTrickLabel = null;

        #endregion

        #region Private Members

        private int currentTrickset = 0;
        /// <summary>
        /// Number of placed objects in each trickset; OnEnable zeroes it and SpawnTricksFromLevel
        /// counts loaded items, which assumes a level holds at most four tricksets.
        /// </summary>
        private int[] currentObjectAmount = new int[4];

        private ShareState shareState = ShareState.None;
        private bool loadingBarFinished;

        /// <summary>
        /// Object currently raised above the saturation overlay by PushTutorialHighlight, or null
        /// when nothing is highlighted.
        /// </summary>
        private GameObject currentHighlight;
        private Transform highlightParent;
        /// <summary>
        /// Endless swipe tween of the tutorial finger; it stays non-null until TutorialFinished or
        /// ToggleHighlightPlacementZones destroys it, which keeps ShowSwipe from starting a second
        /// one.
        /// </summary>
        private GoTween tutorialTween;

        /// <summary>
        /// UI drop zones, one per trickset, gathered in Awake including inactive children and
        /// indexed in the same order as Arena tricksets.
        /// </summary>
        private TrickDropZone[] dropZones;

        /// <summary>
        /// Level written by the most recent SaveLevel; the share handling in Update and
        /// OnShareSuccessful read it, and OnEnable resets it.
        /// </summary>
        private SaveData lastSavedLevel;
	    /// <summary>
	    /// Running hint routine started from the test button; its completion handler hides the
	    /// fingers and sets this back to null, so a new hint can only start once the previous one
	    /// has ended.
	    /// </summary>
	    private elbeRo.General.Coroutine trickSetHintRoutine;

        #endregion

        #region Public Properties

        public Transform SpecialOverlayPanel
        {
            get { return this.specialOverlayPanel; }
        }

        public GameObject ActiveEditorDropZone
        {
            get { return this.activeEditorDropZone; }
        }

        public GameObject ActiveUIDropZone
        {
            get { return this.activeUIDropZone; }
        }

        public int CurrentTrickset
        {
            get { return this.currentTrickset; }
            // Also rewrites the trick label with the one-based number: index 0 with the fallback
            // text gives "Trick: 1".
            set
            {
                this.currentTrickset = value;
                string text = !string.IsNullOrEmpty(Settings.CurrentTricksetLoca) ? Localizer.Get(Settings.CurrentTricksetLoca) : "Trick: {TRICK}";
                this.currentTrickLabel.text = text.Substitute("{TRICK}", ((this.currentTrickset + 1)).ToString());
            }
        }

        public int[] CurrentObjectAmount
        {
            get { return this.currentObjectAmount; }
            // Replaces the whole array; other code indexes it by trickset, so a replacement must
            // be at least as long as the number of tricksets.
            set { this.currentObjectAmount = value; }
        }

        public GameObject Grid
        {
            get { return this.grid; }
        }

        #endregion

        #region Unity Hooks

        protected override void Awake()
        {
            base.Awake();
            if(this.backButton)
            {
                UIEventListener.Get(this.backButton).onClick = this.HandleBackButtonClickedEvent;
            }
            if(this.testLevelButton)
            {
                UIEventListener.Get(this.testLevelButton).onClick = this.HandleTestLevelButtonClickedEvent;
            }
            if(this.selectWorldButton)
            {
                UIEventListener.Get(this.selectWorldButton).onClick = this.HandleSelectWorldButtonClickedEvent;
            }
            for(int i = 0; i < this.tricksetButtons.Count; i++)
            {
                UIEventListener.Get(this.tricksetButtons[i]).onClick = this.HandleTricksetButtonClickedEvent;
            }

            // Taken with inactive children included, because only the current trickset's drop zone
            // is active at a time.
            this.dropZones = this.GetComponentsInChildren<TrickDropZone>(true);
        }

        /// <summary>
        /// Unity runs Start after the first OnEnable, so the first active Arena trickset found here
        /// is the one OnEnable just activated.
        /// </summary>
        public void Start()
        {
            foreach(var dropZone in Arena.Instance.Tricksets)
            {
                GameObject go = dropZone.gameObject;
                if(go.activeSelf)
                {
                    this.activeEditorDropZone = go;
                    break;
                }
            }
        }

        /// <summary>
        /// Order matters here: the scene is cleared before the stored level is spawned, so loaded
        /// tricks are not added on top of old ones, and counts are reset before spawning adds to
        /// them.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            WorldCamera.Instance.ObjectCameraQueue = 2f;
            this.shareState = ShareState.None;

            this.lastSavedLevel = null;
            this.ClearAllTricks();

            TricksList tricksGrid = this.grid.GetComponent<TricksList>();
            if(tricksGrid)
            {
                tricksGrid.PopulateGrid();
            }

            SaveData level = null;

            level = Utilities.CurrentEditorLevel;
            // When a level is loaded, CurrentTrickset is not reset, so the previously selected
            // trickset index stays selected; without a level it returns to the first trickset.
            if(level != null)
            {
                for(int i = 0; i < this.currentObjectAmount.Length; i++)
                {
                    this.currentObjectAmount[i] = 0;
                }
                this.SpawnTricksFromLevel(level);
                // Each grid item is refreshed for the selected trickset after the loaded items
                // have reduced their counts through CreateUITrickItem.
                foreach(TrickUIItem item in this.grid.GetComponentsInChildren<TrickUIItem>())
                {
                    item.ChangeAmount(this.currentTrickset, 0);
                }
            }
            else
            {
                this.CurrentTrickset = 0;
                for(int i = 0; i < this.currentObjectAmount.Length; i++)
                {
                    this.currentObjectAmount[i] = 0;
                }
            }

            // Every Arena trickset is hidden first, so after ActivateDropZone only the selected
            // one is visible; dropZones needs an entry for each index used here.
            Transform[] tricksets = Arena.Instance.Tricksets;
            for(int i = 0; i < tricksets.Length; i++)
            {
                tricksets[i].gameObject.SetActive(false);
            }
            GameObject dropZoneEditor = tricksets[this.currentTrickset].gameObject;
            this.ActivateDropZone(this.dropZones[this.currentTrickset].gameObject, dropZoneEditor);
            for(int i = 0; i < tricksets.Length; i++)
            {
                this.ToggleTricksetButtonHighlight(i,false);
            }
            this.ToggleTricksetButtonHighlight(this.currentTrickset,true);

            NGUITools.SetActive(this.blocker, !Utilities.TutorialCompleted);
            if(this.tutorialLabel)
            {
                NGUITools.SetActive(this.tutorialLabel.gameObject, false);
            }

            this.CheckEmptyTricksets();

            // Centering is started as a coroutine because it has to wait a frame (see
            // CenterOnItem).
            elbeRo.General.Coroutine.Create(this.CenterOnItem());
        }

        private void OnDisable()
        {
            if(this.trickSetHintRoutine != null)
            {
                this.trickSetHintRoutine.KillCoroutine();
            }
        }

        /// <summary>
        /// Waits one frame, so this runs after the OnEnable that started it has finished, then
        /// scrolls the grid to trick item 10 and starts the placement tutorial once centering ends,
        /// if that is the current step.
        /// </summary>
        private IEnumerator CenterOnItem()
        {
            yield return null;

            TrickData ballMetaData = Settings.GetTrickItemByID(10);

            TricksList editorGrid = this.grid.GetComponent<TricksList>();
            UICenterOnChild center = this.grid.GetComponent<UICenterOnChild>();
            
            editorGrid.CenterOnTrick(ballMetaData, () =>
            {
                // Clears the centering callback so later centering moves do not start the tutorial
                // again.
                center.onFinished = null;

                if(!Utilities.TutorialCompleted)
                {
                    switch(Utilities.tutorialStep)
                    {
                        case Utilities.LevelEditorTutorialStep.Placement:
                            this.StartPlacementTutorial();
                            break;
                    }
                }
            });

            // Runs right after centering is requested, without waiting for it to finish, and
            // restores normal placement rules when the tutorial was already done.
            if(Utilities.TutorialCompleted)
            {
                this.TutorialFinished();
            }
        }

        private void StartDeletingTutorial()
        {
            NGUITools.SetActive(this.blocker, true);
            GameObject deleteButton = this.dropZones[0].GetComponentInChildren<TrickUIItem>().gameObject;
            
            if(this.tutorialLabel)
            {
                NGUITools.SetActive(this.tutorialLabel.gameObject, true);
                this.tutorialLabel.text = !string.IsNullOrEmpty(Settings.TutorialSelectObjectLoca) ? Localizer.Get(Settings.TutorialSelectObjectLoca) : "Press Ball";
                this.tutorialLabel.transform.localPosition = new Vector3(-175.0f, 165.0f, 0.0f);
            }

            UIFingerOverlay.Show(deleteButton, UIFingerOverlay.Offset.None, UIFingerOverlay.Orientation.BottomRight, UIFingerOverlay.FingerAnimation.Pushing);
            UIEventListener.Get(deleteButton).onClick += this.HandleTutorialBallClickedEvent;
        }

        private void HandleTutorialBallClickedEvent(GameObject go)
        {
            UIEventListener.Get(go).onClick -= this.HandleTutorialBallClickedEvent;

            UIFingerOverlay.Hide(false);
            if(this.tutorialLabel)
            {
                NGUITools.SetActive(this.tutorialLabel.gameObject, true);
                this.tutorialLabel.text = !string.IsNullOrEmpty(Settings.TutorialDeleteObjectLoca) ? Localizer.Get(Settings.TutorialDeleteObjectLoca) : "Press The X to remove";
                this.tutorialLabel.transform.localPosition = new Vector3(-175.0f, 165.0f, 0.0f);
            }
            
            go.GetComponent<Collider>().enabled = false;

            GameObject deleteButton = go.GetComponent<TrickUIItem>().deleteButton;
            UIFingerOverlay.Show(deleteButton, UIFingerOverlay.Offset.None, UIFingerOverlay.Orientation.BottomRight, UIFingerOverlay.FingerAnimation.Pushing);
            
            UIEventListener.Get(deleteButton).onClick = (GameObject g) =>
            {
                UIFingerOverlay.Hide(false);
                if(this.tutorialLabel)
                {
                    NGUITools.SetActive(this.tutorialLabel.gameObject, false);
                }

                this.DeselectItems();
                WorldCamera.Instance.ObjectCameraQueue = 0.0f;
                ErrorMessageDialogue.Instance.Show(Settings.TutorialTricksetsLoca, "OK", null, false, () =>
                {
                    ErrorMessageDialogue.Instance.Show(Settings.TutorialShareLevelLoca, "OK", null, false, () =>
                    {
                        Utilities.TutorialCompleted = true;
                        Utilities.tutorialStep = Utilities.LevelEditorTutorialStep.Completed;
                        this.TutorialFinished();

                        WorldCamera.Instance.ObjectCameraQueue = 2;
                    }, null);
                }, null);
            };
        }

        /// <summary>
        /// Puts the editor back into normal mode after the tutorial: it unlocks scrolling, removes
        /// the blocker and swipe tween, widens trick item 10's allowed areas from the tutorial-only
        /// value set in StartPlacementTutorial to a fixed set, and shows every placeable area
        /// except the Tutorial ones.
        /// </summary>
        private void TutorialFinished()
        {
            this.scrollView.enabled = true;
            NGUITools.SetActive(this.blocker, false);
            if(this.tutorialTween != null)
            {
                this.tutorialTween.destroy();
                this.tutorialTween = null;
            }
            UIFingerOverlay.Hide(false);
            TrickData ballMetaData = Settings.GetTrickItemByID(10);
            // This assigns the whole flag set, so any allowed areas item 10 had before are
            // replaced, not merged.
            ballMetaData.AllowedPlacementAreas = LevelEditorAreaFlag.WaterSurface|LevelEditorAreaFlag.Air|LevelEditorAreaFlag.GapLeftSurface|LevelEditorAreaFlag.GapLeftAir|LevelEditorAreaFlag.GapRightSurface|LevelEditorAreaFlag.GapRightAir;
            PlaceableArea[] areas = Arena.Instance.cachedTransform.GetComponentsInChildren<PlaceableArea>(true);
            for(int i = 0; i < areas.Length; i++)
            {
                NGUITools.SetActive(areas[i].gameObject, areas[i].AreaFlag != LevelEditorAreaFlag.Tutorial);
            }
            
            if(this.tutorialLabel)
            {
                NGUITools.SetActive(this.tutorialLabel.gameObject, false);
            }
        }

        /// <summary>
        /// Limits trick item 10 to the Tutorial area, hides the Air and WaterSurface areas,
        /// highlights the item, and loops a finger swipe from the item to the tutorial area.
        /// </summary>
        private void StartPlacementTutorial()
        {
            TrickData ballMetaData = Settings.GetTrickItemByID(10);
            TricksList editorGrid = this.grid.GetComponent<TricksList>();

            NGUITools.SetActive(this.blocker, true);
            GameObject ballItem = editorGrid.GetTrickItem(ballMetaData); 
            ballMetaData.AllowedPlacementAreas = LevelEditorAreaFlag.Tutorial;
            this.PushTutorialHighlight(ballItem, this.tutorialPanel, true);

            // Show the placement overlay.
            Vector3[] points = new Vector3[2] { ballItem.transform.position, this.transform.position };
            // Inactive areas are included, so Tutorial areas hidden by an earlier TutorialFinished
            // are still found.
            PlaceableArea[] areas = Arena.Instance.cachedTransform.GetComponentsInChildren<PlaceableArea>(true);
            for(int i = 0; i < areas.Length; i++)
            {
                if(areas[i].AreaFlag == LevelEditorAreaFlag.Air || areas[i].AreaFlag == LevelEditorAreaFlag.WaterSurface)
                {
                    NGUITools.SetActive(areas[i].gameObject, false);
                }
                if(areas[i].AreaFlag == LevelEditorAreaFlag.Tutorial)
                {
                    // The swipe ends at the last Tutorial area found; if there is none, it ends at
                    // this HUD's position set above.
                    points[1] = Utilities.TransformWorldObjectPosition(areas[i].transform);
                    areas[i].ToggleHighlightArea(true);
                }
            }
            this.ShowSwipe(points);

            if(this.tutorialLabel)
            {
                NGUITools.SetActive(this.tutorialLabel.gameObject, true);
                this.tutorialLabel.text = !string.IsNullOrEmpty(Settings.TutorialPlaceObjectLoca) ? Localizer.Get(Settings.TutorialPlaceObjectLoca) : "Drag Trick here";
                this.tutorialLabel.transform.localPosition = new Vector3(-175.0f, 165.0f, 0.0f);
            }

            // Both static drop callbacks are cleared on success, so later drops outside the
            // tutorial do not run this code.
            TrickUIItem.onDropSuccess = (GameObject obje) =>
            {
                this.PushTutorialHighlight(ballItem, this.grid.transform, true);
                this.DeselectItems();
                // The dropped item's own flags drop Tutorial and gain Air and WaterSurface, so
                // once placed it behaves like a normally placed item.
                obje.GetComponent<TrickUIItem>().UpdateAreaFlags(LevelEditorAreaFlag.Tutorial, false);
                obje.GetComponent<TrickUIItem>().UpdateAreaFlags(LevelEditorAreaFlag.Air, true);
                obje.GetComponent<TrickUIItem>().UpdateAreaFlags(LevelEditorAreaFlag.WaterSurface, true);
                TrickUIItem.onDropFail = null;
                TrickUIItem.onDropSuccess = null;
                Utilities.TutorialCompleted = true;
                Utilities.tutorialStep = Utilities.LevelEditorTutorialStep.Completed;
                this.TutorialFinished();
            };

            // A failed drop restarts the tutorial; because tutorialTween is still set, ShowSwipe
            // does not start a second tween.
            TrickUIItem.onDropFail = (GameObject obje) =>
            {
                this.StartPlacementTutorial();
            };
        }

        /// <summary>
        /// Starts only when the overlay exists and no swipe is running; the tween takes 2 seconds
        /// per pass and restarts endlessly (-1 iterations) until it is destroyed.
        /// </summary>
        private void ShowSwipe(Vector3[] points)
        {
            if(UIFingerOverlay.Instance && this.tutorialTween == null)
            {
                UIFingerOverlay.Instance.cachedTransform.position = points[0];
                UIFingerOverlay.Show(UIFingerOverlay.Orientation.BottomRight);
                GoSpline spline = new GoSpline(points);
                this.tutorialTween = Go.to(UIFingerOverlay.Instance.cachedTransform, 2.0f, new GoTweenConfig().positionPath(spline).setEaseType(GoEaseType.SineInOut).setIterations(-1, GoLoopType.RestartFromBeginning));
            }
        }

        /// <summary>
        /// Handler for a click message on the HUD itself: a click on empty space clears the
        /// selection.
        /// </summary>
        public void OnClick()
        {
            this.DeselectItems();
        }

        /// <summary>
        /// Only items in the active UI drop zone are deselected; ActivateDropZone deselects across
        /// all zones when switching.
        /// </summary>
        public void DeselectItems()
        {
            foreach(TrickUIItem item in this.activeUIDropZone.GetComponentsInChildren<TrickUIItem>())
            {
                item.SetItemSelected(false);
            }
        }

        /// <summary>
        /// Each frame, Success or Failed is mirrored to the loading dialogue; the follow-up runs
        /// only after loadingBarFinished, and both fields are reset first so it runs once.
        /// </summary>
        protected override void Update()
        {
            if(this.shareState == ShareState.Success)
            {
                LoadingDialogue.Instance.BackgroundLoadingState = LoadingDialogue.LoadingState.Success;
            }
            if(this.shareState == ShareState.Failed)
            {
                LoadingDialogue.Instance.BackgroundLoadingState = LoadingDialogue.LoadingState.Failure;
            }
            if(this.shareState == ShareState.Success && this.loadingBarFinished)
            {
                this.shareState = ShareState.None;
                loadingBarFinished = false;
                WorldCamera.Instance.ObjectCameraQueue = 0f;
                MenuManager.Instance.ActivateMenu("LoadingScreen", () =>
                {
                    SceneUtility.LoadScene("MainMenu", (name) =>
                    {
                        this.OnShareSuccessful();
                    });
                }
                , MenuDeactivationType.Deactivate);
            }
            else if(this.shareState == ShareState.Failed || this.shareState == ShareState.In_Progress)
            {
                // An in-progress share that reaches the end of the loading bar is handled the same
                // as a failure.
                if(this.loadingBarFinished)
                {
                    this.shareState = ShareState.None;
                    this.loadingBarFinished = false;
                    // Saves first if needed, so the failure dialogue always receives a level to
                    // show.
                    if(this.lastSavedLevel == null)
                    {
                        this.SaveLevel();
                    }
                    string title = "LevelEditor.Share.Failed.Title";
                    string context = "LevelEditor.Share.Failed.Message";
                    string buttons = "OK";
                    this.DeselectItems();
                    WorldCamera.Instance.ObjectCameraQueue = 0f;
                    LevelSavedDialogue.Instance.Show(title, context, buttons, this.lastSavedLevel, () =>
                    {
                    }, false, null, null);
                }
            }
            base.Update();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// With highlight on, the object gets its own UIPanel at depth 7 and the nearest saturation
        /// root above it is marked for update; with highlight off, the saturation root on this HUD
        /// and the object's panel are destroyed. Scrolling is locked while something is
        /// highlighted.
        /// </summary>
        private void PushTutorialHighlight(GameObject pushObject, Transform newParent = null, bool highlight = true)
        {
            if(pushObject)
            {
                if(highlight)
                {
                    UIPanel panel = pushObject.GetComponent<UIPanel>();
                    if(!panel)
                    {
                        panel = pushObject.AddComponent<UIPanel>();
                    }
                    panel.depth = 7;
                    // Saturate Root on top parent
                    UISaturationRoot saturateRoot = NGUITools.FindInParents<UISaturationRoot>(pushObject);
                    if(saturateRoot)
                    {
                        saturateRoot.NeedsUpdate = true;
                    }
                }
                else
                {
                    UISaturationRoot saturationRoot = this.GetComponent<UISaturationRoot>();
                    if(saturationRoot)
                    {
                        ELBEROTools.DestroyImmediate(saturationRoot);
                    }
                    UIPanel panel = pushObject.GetComponent<UIPanel>();
                    UnityEngine.Object.Destroy(panel);
                }
                this.scrollView.enabled = !highlight;
                this.currentHighlight = highlight ? pushObject : null;
                NGUITools.MarkParentAsChanged(pushObject);
            }
        }

        /// <summary>
        /// An area matches when all of its flag bits are in flags: with flags Air|WaterSurface, an
        /// Air area matches but an area flagged Air|GapLeftAir does not, and an area whose flag is
        /// zero always matches. Turning a highlight on also ends the tutorial swipe.
        /// </summary>
        public void ToggleHighlightPlacementZones(LevelEditorAreaFlag flags, bool highlight = true)
        {
            // Unlike the tutorial code, this skips inactive areas.
            PlaceableArea[] areas = Arena.Instance.cachedTransform.GetComponentsInChildren<PlaceableArea>();
            for(int i = 0; i < areas.Length; i++)
            {
                if((flags & areas[i].AreaFlag) == areas[i].AreaFlag)
                {
                    areas[i].ToggleHighlightArea(highlight);
                }
            }
            if(this.tutorialTween != null)
            {
                if(highlight)
                {
                    this.tutorialTween.destroy();
                    this.tutorialTween = null;
                    UIFingerOverlay.Hide(false);
                }
            }
        }

        /// <summary>
        /// Shows a trickset's hook only when that trickset holds at least one object and at least
        /// one of them is a real trick; the loop runs over all four counts, so at least four hooks
        /// are needed.
        /// </summary>
        public void CheckEmptyTricksets()
        {
            if(this.tricksetButtonHooks != null && this.tricksetButtonHooks.Count == this.tricksetButtons.Count)
            {
                for(int i = 0; i < this.currentObjectAmount.Length; i++)
                {
                    if(this.tricksetButtonHooks[i] != null)
                    {
                        NGUITools.SetActive(this.tricksetButtonHooks[i], this.currentObjectAmount[i] >= 1 && this.ValidateTrickset(i));
                    }
                }
            }
        }

        /// <summary>
        /// Stops the trickset hint and hides the finger before loading the main menu behind the
        /// loading screen; OnLoadComplete then opens the level editor create menu.
        /// </summary>
        private void ActivateLoadingScreenAndChangeScene()
        {
            UIFingerOverlay.Hide(false);

            if(this.trickSetHintRoutine != null)
            {
                this.trickSetHintRoutine.KillCoroutine();
            }

            MenuManager.Instance.ActivateMenu("LoadingScreen", () =>
            {
                AudioManager.Instance.DuckCategory(AudioManager.musicCategoryId, Settings.AudioUnduckingCurve);
                SceneUtility.LoadScene("MainMenu", (sceneName) =>
                {
                    this.OnLoadComplete();
                });
            }
            , MenuDeactivationType.Deactivate);
        }

        #endregion

        #region Event Handling

        private void HandleBackButtonClickedEvent(GameObject go)
        {
            this.DeselectItems();
            WorldCamera.Instance.ObjectCameraQueue = 0f;
            // Yes saves and then leaves, No leaves without saving; the last callback only restores
            // the camera queue value that was lowered before the dialogue.
            ConfirmDialogue.Instance.Show("LevelEditor.ExitMessage", "LevelEditor.SaveExit", "LevelEditor.Exit", MessageBoxButtons.Yes | MessageBoxButtons.No, () =>
            {
                this.SaveLevel();
                this.ActivateLoadingScreenAndChangeScene();
            }, () =>
            {
                this.ActivateLoadingScreenAndChangeScene();
            }, false, null, null, () =>
            {
                WorldCamera.Instance.ObjectCameraQueue = 2.0f;
            });
        }

        private void HandleSelectWorldButtonClickedEvent(GameObject go)
        {
            this.DeselectItems();
            WorldCamera.Instance.ObjectCameraQueue = 0;
            WorldSelectionDialogue.Instance.Show(() => 
            {
                WorldCamera.Instance.ObjectCameraQueue = 2.0f;
            });
        }

        /// <summary>
        /// Each trickset must hold at least one object and pass ValidateTrickset. Only tricksets
        /// that have objects but no real trick are listed in the message; if every failing trickset
        /// is simply empty, the dialogue is skipped and only the finger hint runs.
        /// </summary>
        private void HandleTestLevelButtonClickedEvent(GameObject go)
        {
            bool isValid = true;
            List<int> emptyTricksets = new List<int>();
            for(int i = 0; i < this.currentObjectAmount.Length; i++)
            {
                if(this.currentObjectAmount[i] <= 0)
                {
                    isValid = false;
                }
                else if(!this.ValidateTrickset(i))
                {
                    isValid = false;
                    emptyTricksets.Add(i + 1);
                }
            }

            if(isValid)
            {
                // The saved SaveData is the level that is loaded and played, so test mode always
                // runs the current layout.
                SaveData level = this.SaveLevel();
    
                Utilities.IsTestMode = true;
                Utilities.LoadLevel(Utilities.CustomLevel, level);

                this.DeselectItems();
                WorldCamera.Instance.ObjectCameraQueue = 0f;

                // Moves the tutorial on to its play step when a test starts during placement, and
                // removes the test button's highlight.
                if(Utilities.tutorialStep == Utilities.LevelEditorTutorialStep.Placement)
                {
                    UIFingerOverlay.Hide(false);
                    Utilities.tutorialStep = Utilities.LevelEditorTutorialStep.Playmode;
                    this.PushTutorialHighlight(this.testLevelButton, this.highlightParent, false);
                }

                if(this.trickSetHintRoutine != null)
                {
                    this.trickSetHintRoutine.KillCoroutine();
                }

                LevelManager.StartLevel(Utilities.CustomLevel);
            }
            else if(emptyTricksets.Count > 0)
            {
                string text = !string.IsNullOrEmpty(Settings.InvalidTricksetsLoca) ? Localizer.Get(Settings.InvalidTricksetsLoca) : "At least 1 normal trick object (like a ball or donut) is required for Trick {TRICKS}";
                string tricks = string.Empty;
                // Joins the one-based numbers with ", " except after the last: [1, 3] gives "1, "
                // then "3", so the message reads "1, 3".
                for(int i = 0; i < emptyTricksets.Count; i++)
                {
                    tricks += (i >= emptyTricksets.Count - 1) ? emptyTricksets[i].ToString() : emptyTricksets[i].ToString() + ", ";
                }

                this.DeselectItems();
                WorldCamera.Instance.ObjectCameraQueue = 0f;
                ErrorMessageDialogue.Instance.Show(text.Substitute("{TRICKS}", tricks), Localizer.Get("OK"), null, false, () =>
                {
                    WorldCamera.Instance.ObjectCameraQueue = 2f;
                    // Starts the hint only after the dialogue is closed, and only if no hint is
                    // already running.
                    if(this.trickSetHintRoutine == null)
                    {
                        this.trickSetHintRoutine = elbeRo.General.Coroutine.Create(this.ShowEmptyTricksets());
                        this.trickSetHintRoutine.OnJobComplete += (wasKilled) =>
                        {
                            for(int i = 0; i < this.tricksetFingerAnimations.Count; i++)
                            {
                                this.tricksetFingerAnimations[i].Hide(false);
                            }
                            this.trickSetHintRoutine = null;
                        };
                    }
                }, null);
            }
            else if(trickSetHintRoutine == null)
            {
                this.trickSetHintRoutine = elbeRo.General.Coroutine.Create(this.ShowEmptyTricksets());
                this.trickSetHintRoutine.OnJobComplete += (wasKilled) =>
                {
                    for(int i = 0; i < this.tricksetFingerAnimations.Count; i++)
                    {
                        this.tricksetFingerAnimations[i].Hide(false);
                    }
                    this.trickSetHintRoutine = null;
                };
            }
        }

        /// <summary>
        /// Shows fingers on every trickset button that is empty or has no real trick, then waits 4
        /// seconds; hiding them is left to the OnJobComplete handler attached by the caller.
        /// </summary>
        private IEnumerator ShowEmptyTricksets()
        {
            for(int i = 0; i < this.tricksetFingerAnimations.Count; i++)
            {
                if(this.currentObjectAmount[i] <= 0 || !this.ValidateTrickset(i))
                {
                    tricksetFingerAnimations[i].Show(tricksetButtons[i], TutorialFinger.Offset.None, TutorialFinger.Orientation.BottomLeft);
                }
            }
            yield return new WaitForSeconds(4f);
        }

        /// <summary>
        /// The old button is unhighlighted before ActivateDropZone changes currentTrickset through
        /// its setter, and the new one is highlighted after, so each step uses the right index.
        /// </summary>
        private void HandleTricksetButtonClickedEvent(GameObject go)
        {
            this.ToggleTricksetButtonHighlight(this.currentTrickset, false);
            
            int id = go.GetComponent<TricksetButton>().Id;
            
            GameObject dropZoneEditor = Arena.Instance.Tricksets[id].gameObject;
            GameObject dropZoneUI = this.dropZones[id].gameObject;
            this.ActivateDropZone(dropZoneUI, dropZoneEditor);
            
            this.ToggleTricksetButtonHighlight(this.currentTrickset, true);
            if(this.trickSetHintRoutine != null)
            {
                this.trickSetHintRoutine.KillCoroutine();
            }
        }

        /// <summary>
        /// Swaps both halves of a trickset together: hides the previous Arena trickset and UI zone,
        /// shows the new pair, and takes currentTrickset from the UI zone's TrickDropZone Id.
        /// </summary>
        private void ActivateDropZone(GameObject dropZoneUI, GameObject dropZoneEditor)
        {
            if(this.activeEditorDropZone != null)
            {
                this.activeEditorDropZone.SetActive(false);
            }
            dropZoneEditor.SetActive(true);
            this.activeEditorDropZone = dropZoneEditor;

            if(this.activeUIDropZone != null)
            {
                // Selection is cleared on every UI item, inactive ones included, before the old
                // zone is hidden, so no hidden item stays selected.
                foreach(TrickUIItem item in this.GetComponentsInChildren<TrickUIItem>(true))
                {
                    item.SetItemSelected(false);
                }
                this.activeUIDropZone.SetActive(false);
            }
            dropZoneUI.SetActive(true);
            this.activeUIDropZone = dropZoneUI;

            TrickDropZone dropZone = this.activeUIDropZone.GetComponent<TrickDropZone>();
            if(dropZone)
            {
                this.CurrentTrickset = dropZone.Id;
                foreach(TrickUIItem item in this.grid.GetComponentsInChildren<TrickUIItem>())
                {
                    item.ChangeAmount(this.currentTrickset, 0);
                }
            }
        }

        #endregion

        #region Inherited Methods

        /// <summary>
        /// Routes back navigation through the back button's click, so it shows the same
        /// save-or-exit dialogue.
        /// </summary>
        protected override void HandleNavigateBack(Menu previousMenu)
        {
            this.backButton.SendMessage("OnClick");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns true as soon as any world item in the trickset, inactive ones included, has
        /// trick data marked IsTrick; an empty trickset returns false.
        /// </summary>
        private bool ValidateTrickset(int trickset)
        {
            foreach(TrickWorldItem item in Arena.Instance.Tricksets[trickset].GetComponentsInChildren<TrickWorldItem>(true))
            {
                if(item.TrickData.IsTrick)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Writes every Arena trickset into a new SaveData, stores it on disk and makes it the
        /// current editor level. Each object becomes a string map of Id, position and collision
        /// flags.
        /// </summary>
        private SaveData SaveLevel()
        {
            SaveData data = new SaveData();
            Transform[] tricksets = Arena.Instance.Tricksets;

            Dictionary<int, int> trickOccurrances = new Dictionary<int, int>();

            for(int i = 0; i < tricksets.Length; i++)
            {
                TrickWorldItem[] tricks = tricksets[i].GetComponentsInChildren<TrickWorldItem>(true);
                // A trickset entry is added even when it is empty, so saved trickset indices stay
                // aligned with Arena indices.
                data.AddTrickset(null);
                for(int j = 0; j < tricks.Length; j++)
                {
                    TrickWorldItem trick = tricks[j];
                    TrickData trickData = trick.TrickData;
                    Dictionary<string,string> trickProperties = new Dictionary<string, string>();
                    trickProperties.Add("Id",trickData.Id.ToString());
                    Vector3 position = trick.transform.position;
                    // Positions are written with the invariant culture, so the number format does
                    // not depend on the device language.
                    trickProperties.Add("PositionX",position.x.ToString(CultureInfo.InvariantCulture));
                    trickProperties.Add("PositionY",position.y.ToString(CultureInfo.InvariantCulture));
                    trickProperties.Add("PositionZ",position.z.ToString(CultureInfo.InvariantCulture));
                    // The flags are stored as their enum name text, which SpawnTricksFromLevel
                    // parses back with Enum.Parse.
                    trickProperties.Add("Collision", trick.TrickUIItem.CurrentFlags.ToString());
                    data.AddTrick(trickProperties, i);

                    if(trickOccurrances.ContainsKey(trickData.Id))
                    {
                        trickOccurrances[trickData.Id]++;
                    }
                    else
                    {
                        trickOccurrances[trickData.Id] = 1;
                    }
                }
            }

            int selectedWorld = 1;
            int selectedRegular = 0;
            if(Arena.Instance)
            {
                selectedWorld = Arena.Instance.SelectedWorld;
                // Without an Arena, the defaults 1 and 0 are saved.
                selectedRegular = Arena.Instance.SelectedLevelType == ShowType.RegularShow ? 1 : 0;
            }

            data.AddLevelData("World", selectedWorld);
            data.AddLevelData("Regular", selectedRegular);

            // Only a strictly greater count replaces the current best, so on a tie the first id
            // enumerated with that count is kept; a level with no objects saves -1.
            int mostUsedTrick = -1;
            int mostUsedCount = -1;
            foreach(KeyValuePair<int,int> entry in trickOccurrances)
            {
                int amount = entry.Value;
                if(amount > mostUsedCount)
                {
                    mostUsedTrick = entry.Key;
                    mostUsedCount = amount;
                }
            }
            data.MostUsedTrickId = mostUsedTrick;

            data.Created = DateTime.Now.ToBinary();
            string path = string.Empty;
            // An existing level keeps its file name; only a new level gets a name from the device
            // identifier and the current file time, and only new levels count toward
            // UpdateMaximumLevelsPerTime.
            if(Utilities.CurrentEditorLevel != null)
            {
                path = Utilities.CurrentEditorLevel.FileName;
            }
            else
            {
                path = SystemInfo.deviceUniqueIdentifier + "_" + DateTime.Now.ToFileTime().ToString();
                this.UpdateMaximumLevelsPerTime();
            }
            // A random id is drawn only when Id is empty; called as LongBetween(9999999999, 0), a
            // NextDouble of 0.5 gives round(0.5 * 9999999998) = 4999999999.
            data.Id = (data.Id == string.Empty) ? this.LongBetween(9999999999, 0).ToString() : data.Id;
            data.Creator = SystemInfo.deviceUniqueIdentifier;
            data.Version = Settings.Version.ToString();
            string savePath = data.GetSavePath(path);
            string saveResult = data.Save(savePath);
            Debug.Log(saveResult);

            Utilities.CurrentEditorLevel = data;

			this.lastSavedLevel = data;

            return data;
        }

        /// <summary>
        /// Seeds a new System.Random from the low 32 bits of the current tick count and scales
        /// NextDouble over maxValue - minValue - 1 before adding minValue.
        /// </summary>
        public long LongBetween(long maxValue, long minValue)
        {
            System.Random rand = new System.Random((int)System.DateTime.Now.Ticks);
            return (long)System.Math.Round(rand.NextDouble() * (maxValue - minValue - 1)) + minValue;
        }

        /// <summary>
        /// Counts levels created within a time window of about one hour. The first call reads the
        /// default DateTime.MinValue, so the difference is far over an hour and the window restarts
        /// at now with a count of 1; later calls within the hour add 1.
        /// </summary>
        private void UpdateMaximumLevelsPerTime()
        {
            int amount = PlayerPrefsManager.GetInt("LevelEditor.Create.AmountWithinTime", 0);
            string creationTimeString = PlayerPrefsManager.GetString("LevelEditor.Create.EarliestCreationTime", defaultValue: DateTime.MinValue.ToString("O"));
            DateTime earliestCreation = DateTime.Parse(creationTimeString);
            DateTime now = DateTime.Now;
            TimeSpan difference = now - earliestCreation;
            if(difference.TotalHours > 1)
            {
                PlayerPrefsManager.SetString("LevelEditor.Create.EarliestCreationTime", DateTime.Now.ToString("O"));
                PlayerPrefsManager.SetInt("LevelEditor.Create.AmountWithinTime", 1);
            }
            else if(difference.TotalHours < 1)
            {
                amount = amount + 1;
                PlayerPrefsManager.SetInt("LevelEditor.Create.AmountWithinTime", amount);    
            }
        }

        private void OnLoadComplete()
        {
            MenuManager.Instance.ActivateMenu("LevelEditorCreate", (Action)null, MenuDeactivationType.Deactivate);
        }

        /// <summary>
        /// Puts the shared level first in the cached Latest list and drops the last entry if the
        /// list then exceeds the listing's limit; only one entry is removed. With no cached list,
        /// the cache is left as it is. It then opens the latest-levels menu and highlights its
        /// first element.
        /// </summary>
        private void OnShareSuccessful()
        {
            SaveData[] cachedLevels = Utilities.LevelCache.Get(LevelType.Latest);
            if(cachedLevels != null)
            {
                List<SaveData> levels = new List<SaveData>(cachedLevels);
                levels.Insert(0, this.lastSavedLevel);
                Menu latestLevelsMenu = MenuManager.Instance.GetMenu("LevelEditorNew");
                if(latestLevelsMenu != null)
                {
                    global::CYVATRA.LevelEditor.UI.Listings.LatestLevels listings = latestLevelsMenu.GetComponentInChildren<global::CYVATRA.LevelEditor.UI.Listings.LatestLevels>();
                    if(listings != null && levels.Count > listings.MaxLocalLevelAmount)
                    {
                        levels.RemoveAt(levels.Count - 1);
                    }
                }
                Utilities.LevelCache.Set(LevelType.Latest, levels.ToArray());
            }

            AudioManager.Instance.DuckCategory(AudioManager.musicCategoryId, Settings.AudioUnduckingCurve);
            MenuManager.Instance.ActivateMenu("LevelEditorNew", new Action(() =>
            {
                ListingsMenu listingsMenu = MenuManager.Instance.CurrentMenu as ListingsMenu;
                if(listingsMenu != null)
                {
                    global::CYVATRA.LevelEditor.UI.Listings.LatestLevels listings = listingsMenu.GetComponentInChildren<global::CYVATRA.LevelEditor.UI.Listings.LatestLevels>();
                    if(listings != null)
                    {
                        listings.EnableSparklesForFirstElement();
                    }
                }
            }),
            MenuDeactivationType.Deactivate);
        }

        /// <summary>
        /// Destroys every child of each UI drop zone and each Arena trickset, so the HUD starts
        /// empty before a level is loaded.
        /// </summary>
        private void ClearAllTricks()
        {
            for(int i = 0; i < this.dropZones.Length; i++)
            {
                NGUITools.DestroyChildren(this.dropZones[i].transform);
            }

            if(Arena.Instance != null)
            {
                foreach(Transform tricksetParent in Arena.Instance.Tricksets)
                {
                    NGUITools.DestroyChildren(tricksetParent);
                }
            }
        }

        /// <summary>
        /// Rebuilds the world and UI items of each trickset from a saved level. The Id,
        /// PositionX/Y/Z and Collision keys must all be present, and the Id must parse as an
        /// integer, or the load throws. It also assumes the level has no more tricksets than Arena
        /// and dropZones provide.
        /// </summary>
        private void SpawnTricksFromLevel(SaveData level)
        {
            List<List<Dictionary<string,string>>> tricksets = level.Tricksets;
            for(int i = 0; i < tricksets.Count; i++)
            {
                List<Dictionary<string,string>> tricks = tricksets[i];
                for(int j = 0; j < tricks.Count; j++)
                {
                    Dictionary<string,string> trickProperties = tricks[j];
                    
                    int trickId = int.Parse(trickProperties["Id"]);
                    TrickData metaData = Settings.GetTrickItemByID(trickId);
                    Vector3 position = new Vector3(ParseCoordinate(trickProperties["PositionX"]), ParseCoordinate(trickProperties["PositionY"]), ParseCoordinate(trickProperties["PositionZ"]));
                    Vector3 finalPosition = position;
                    // The flag name text written by SaveLevel is parsed back case-insensitively.
                    LevelEditorAreaFlag currentFlags = (LevelEditorAreaFlag)Enum.Parse(typeof(LevelEditorAreaFlag), trickProperties["Collision"].ToString(), true);

                    GameObject item = metaData.EditorTrickPrefab;
                    GameObject trickObject = GameObjectPool.Instantiate(item, Arena.Instance.Tricksets[i], finalPosition);

                    TrickWorldItem worldItem = trickObject.GetComponent<TrickWorldItem>();
                    worldItem.TrickData = metaData;
                    worldItem.LastPosition = trickObject.transform.localPosition;
                    // Counts go up per loaded item, after OnEnable has zeroed them.
                    this.currentObjectAmount[i]++;

                    this.CreateUITrickItem(finalPosition, worldItem, metaData, currentFlags, i);
                }
            }

            this.CheckEmptyTricksets();
        }

        /// <summary>
        /// Creates the draggable UI counterpart of a loaded world item at the same screen spot,
        /// links the two both ways, and marks it as a placed, persistent item.
        /// </summary>
        private void CreateUITrickItem(Vector3 position, TrickWorldItem trickItem, TrickData metaData, LevelEditorAreaFlag currentFlags, int i)
        {
            TricksList editorGrid = this.grid.GetComponent<TricksList>();
            if(editorGrid != null)
            {
                Vector3 uiPosition = WorldCamera.Instance.WorldToUIPosition(position);
                uiPosition.z = -5f;

                GameObject uiItem = GameObjectPool.Instantiate(editorGrid.TrickItemPrefab, this.dropZones[i].transform, uiPosition);
                TrickUIItem uiTrickItem = uiItem.GetComponent<TrickUIItem>();

                trickItem.TrickUIItem = uiTrickItem;
                uiTrickItem.WorldObjectInstance = trickItem.gameObject;
                uiItem.SetActive(true);
                uiTrickItem.enabled = true;
                uiTrickItem.restriction = UIDragDropItem.Restriction.None;
                uiTrickItem.cloneOnDrag = false;
                uiTrickItem.TrickWorldItem = metaData;
                uiTrickItem.Original = metaData.Original;
                uiTrickItem.LastPosition = uiItem.transform.localPosition;
                // A placed item keeps no drag-scroll component, so dragging it moves the item
                // instead of scrolling the grid.
                if(uiTrickItem.DragScrollView)
                {
                    UnityEngine.Object.Destroy(uiTrickItem.DragScrollView);
                }
                // Calls ChangeAmount with -1 for trickset i on the grid original, adjusting that
                // entry for the item placed here.
                uiTrickItem.Original.ChangeAmount(i, -1);
                uiTrickItem.TrickState = TrickUIItem.TrickObjectState.PERSISTENT_OBJECT;
                uiTrickItem.CurrentFlags = currentFlags;
                uiTrickItem.SetPersistent();
            }
        }

        /// <summary>
        /// Tries the invariant culture first, which is how SaveLevel writes positions: "1.5" gives
        /// 1.5. Text that fails there is parsed with the device culture, so "1,5" under a
        /// comma-decimal culture also gives 1.5; text that parses in neither culture throws.
        /// </summary>
        internal static float ParseCoordinate(string value)
        {
            float result;
            if(float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return float.Parse(value);
        }

        private void ToggleTricksetButtonHighlight(int button, bool highlighted)
        {
            // Buttons without a UISprite are left unchanged.
            UISprite sprite = this.tricksetButtons[button].GetComponent<UISprite>();
            if(sprite != null)
            {
                sprite.color = (!highlighted) ? this.defaultColor : this.highlightColor;
            }
        }

        #endregion
    }
}
