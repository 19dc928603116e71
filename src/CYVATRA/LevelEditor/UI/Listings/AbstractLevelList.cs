namespace CYVATRA.LevelEditor.UI.Listings
{
    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.Legacy.NGUIExtensions.Extension;
    using elbeRo.Singleton;
    using elbeRo.UI.Transition;
    using CYVATRA.Legacy;
    using CYVATRA.LevelEditor.CloudStorage;
    using CYVATRA.LevelEditor.UI.Dialogues;
    using System;
    using UnityEngine;

    /// <summary>
    /// Time cache is 30 minutes.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Listings/Abstract Level List")]
    public abstract class AbstractLevelList : UIGridExtended
    {
        /// <summary>
        /// A boolean that is raised when we receive a successful response.
        /// </summary>
        private bool lastLoadingSuccessful;

        /// <summary>
        /// Levels of this type.
        /// </summary>
        protected SaveData[] levels;

        /// <summary>
        /// The prefab for a level button.
        /// </summary>
        [SerializeField]
        [VerifyNotNull]
        protected GameObject levelPrefab;

        /// <summary>
        /// Minutes a response stays cached.
        /// </summary>
        [SerializeField]
        protected int cacheForMinutes = 30;

        /// <summary>
        /// Position where rate us is injected.
        /// </summary>
        [SerializeField]
        protected int rateUsPosition = 15;

        /// <summary>
        /// The prefab for the rate us button.
        /// </summary>
        [SerializeField]
        [VerifyNotNull]
        protected GameObject rateUsPrefab;

        /// <summary>
        /// The amount of local levels we allow to have.
        /// </summary>
        [SerializeField]
        protected int maxLocalLevelAmount = 30;

        /// <summary>
        /// A boolean that indicates if we use cached data.
        /// </summary>
        protected bool usingCachedData;

        /// <summary>
        /// The transition to instantiate when loading was successful.
        /// </summary>
        [SerializeField]
        protected PositionTransition transitionMoveIn;

        /// <summary>
        /// A boolean that is raised when we receive a successful response.
        /// </summary>
        public bool LastLoadingSuccessful
        {
            get
            {
                return this.lastLoadingSuccessful;
            }
        }

        /// <summary>
        /// Gets or sets the amount of local levels we allow to have.
        /// </summary>
        public int MaxLocalLevelAmount
        {
            get
            {
                return this.maxLocalLevelAmount;
            }

            set
            {
                this.maxLocalLevelAmount = value;
            }
        }

        /// <summary>
        /// This function is called when the script instance is being loaded.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // The prefabs are templates and stay hidden; each pooled copy is switched on
            // explicitly after it is instantiated.
            NGUITools.SetActive(this.levelPrefab, false);
            NGUITools.SetActive(this.rateUsPrefab, false);
        }

        /// <summary>
        /// This function is called when the behaviour becomes disabled or inactive.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();

            // disable transition if possible
            if (this.transitionMoveIn != null)
            {
                this.transitionMoveIn.enabled = false;
            }

            // Cleared so that a disabled list reports no successful load until the next request
            // finishes.
            this.lastLoadingSuccessful = false;
        }

        /// <summary>
        /// Fires when loading was successful.
        /// </summary>
        protected virtual void HandleLoadingFinished()
        {
            this.lastLoadingSuccessful = true;
        }

        /// <summary>
        /// Fires when loading was not successful.
        /// </summary>
        protected virtual void HandleLoadingFailed()
        {
            this.lastLoadingSuccessful = false;

            // show error message
            ErrorMessageDialogue errMes = ErrorMessageDialogue.Instance;
            errMes.Show("LevelEditor.TryAgain", "OK");
        }

        /// <summary>
        /// Loads levels from the server.
        /// </summary>
        protected virtual void LoadLevelsByType(LevelType type, bool allowCache = true)
        {
            // show loading dialog while loading
            LoadingDialogue ld = LoadingDialogue.Instance;
            // The outcome arrives through this callback; both paths below only set
            // BackgroundLoadingState and never call the handlers directly.
            ld.Show("LevelEditor.Loading", i =>
            {
                if (i == true)
                {
                    this.HandleLoadingFinished();
                }
                else
                {
                    this.HandleLoadingFailed();
                }
            });

            // local values
            DateTime now = DateTime.Now;
            DateTime timeCache = Utilities.TimeCache.Get(type);
            SaveData[] oldLevels = Utilities.LevelCache.Get(type);

            // The cache is used only when allowed and the type has stored levels; a null entry
            // always goes to the server.
            if (allowCache == true && oldLevels != null)
            {
                TimeSpan ts = now - timeCache;
                // The limit is inclusive. With cacheForMinutes 30, a result stored 30 minutes ago
                // is still reused; at 30.5 minutes the server is asked again.
                if (ts.TotalMinutes <= this.cacheForMinutes)
                {
                    this.levels = oldLevels;
                    ld.BackgroundLoadingState = LoadingDialogue.LoadingState.Success;
                    // This tells subclasses not to rewrite the cache. Storing DateTime.Now for
                    // cached data would restart the timer, so the cache would never expire.
                    this.usingCachedData = true;

                    Debug.Log("[LEVELEDITOR][" + type.ToString().ToUpper() + "] Showing cached data. " + (this.cacheForMinutes - (now - timeCache).Minutes) + " minutes remaining.");
                    return;
                }
            }

            ILevelEditorCloudStorage impl = Settings.GetCloudServiceImplementation();
            // Success only stores the result, and the handlers run later from the dialogue
            // callback. On failure, levels keeps whatever the previous load left.
            impl.LoadLevelsByType(type, levels =>
            {
                this.levels = levels;
                this.usingCachedData = false;
                Debug.Log("[LEVELEDITOR][" + type.ToString().ToUpper() + "] Loading successful!");
                ld.BackgroundLoadingState = LoadingDialogue.LoadingState.Success;
            }, () =>
            {
                Debug.Log("[LEVELEDITOR][" + type.ToString().ToUpper() + "] Loading failed!");
                ld.BackgroundLoadingState = LoadingDialogue.LoadingState.Failure;
            });
        }
    }
}
