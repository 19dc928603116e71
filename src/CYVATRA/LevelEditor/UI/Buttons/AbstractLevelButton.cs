/*
 * Base for grid entries that show one saved level in a listing. Awake wires the delete button to a
 * confirm dialogue whose callback deletes the save file and removes the entry from the grid.
 * OnLoadComplete makes the level the current editor level and opens the LevelEditor menu. The
 * virtual label, value, click and initialize hooks are empty here for subclasses to fill.
 * LevelList must be set before a delete, since DeleteLevel calls into it.
 */
using UnityEngine;
using System;
using CYVATRA.LevelEditor.UI.Listings;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.LevelEditor.UI.Dialogues;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using CYVATRA.UI;

namespace CYVATRA.LevelEditor.UI.Buttons
{

    [AddComponentMenu("CYVATRA/LevelEditor/UI/Buttons/Abstract Level Button")]
    public abstract class AbstractLevelButton: UIGridItem
    {


        #region Properties
        public SaveData Level {
            get { return level; }
        }

        /// <summary>
        /// The listing that owns this entry; DeleteLevel uses it to recount and reposition the
        /// grid.
        /// </summary>
        public UserLevels LevelList { get;set; }
        #endregion

        #region Variables
        [HideInInspector, SerializeField]
        protected SaveData level;

        //Ui Elements 
        [SerializeField]
        protected UILabel labelTitle;
        [SerializeField]
        protected UILabel labelGreenTextOverlay;
        [SerializeField]
        protected UISprite image;
        [SerializeField]
        protected GameObject deleteButton;
        [SerializeField]
        protected UILabel editLabel;
        [SerializeField]
        protected UILabel playLabel;
        [SerializeField]
        protected GameObject greenBackground;
        [SerializeField]
        protected UILabel likesLabel;
        [SerializeField]
        protected GameObject likesImage;

        //Is set when loading a level in the adapters
        protected int index;
		#endregion

		#region MonoBehaviours
		protected override void Awake()
		{
			base.Awake();
			if (deleteButton) {
				// Assigning onClick replaces any listener already on the delete button rather than
				// adding one.
				UIEventListener.Get (deleteButton).onClick = HandleDeleteButtonClickEvent;
			}
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
            // Restores full saturation whenever the entry is disabled, so a desaturated state does
            // not carry over.
            gameObject.SetSaturation(1);
		}
		#endregion

		#region Public Methods
		public virtual void UpdateLabels ()
        {

        }

        public virtual void UpdateValues (SaveData l, int i)
        {

        }

        public virtual void OnClick()
        {

        }

        #endregion

        #region Protected Methods

        protected virtual void Initialize ()
        {

        }

        protected virtual void OnLoadComplete ()
        {
            // Set before the menu is activated so the level is in place when the LevelEditor menu
            // opens.
            CYVATRA.LevelEditor.Utilities.CurrentEditorLevel = level;
            MenuManager.Instance.ActivateMenu ("LevelEditor", null, MenuDeactivationType.Deactivate);
        }

        /// <summary>
		/// Handles the delete button click event.
		/// </summary>
		/// <param name="go">Go.</param>
		protected virtual void HandleDeleteButtonClickEvent (GameObject go)
        {


			// DeleteLevel is passed to the confirm dialogue as its callback instead of being
			// called directly.
			ConfirmDialogue.Instance.Show ("LevelEditor.DeleteLevel", "LevelEditor.yes", "LevelEditor.no", MessageBoxButtons.Yes | MessageBoxButtons.No, DeleteLevel);

		}

		#endregion
		#region Private Methods
		void DeleteLevel ()
		{
			// Save files live in persistentDataPath as FileName plus ".cyvatra". A missing file is
			// skipped, so the entry is still removed from the list.
			string path = Application.persistentDataPath + "/" + level.FileName + ".cyvatra";
			Debug.Log (path);
			if (System.IO.File.Exists (path))
			{
				System.IO.File.Delete (path);
			}

			// The entry is deactivated first and destroyed last, so it is already inactive while
			// the list is recounted and the grid repositioned.
			gameObject.SetActive (false);

			//Update Local Levels with correct amount of grid size
			LevelList.UpdateLocalLevelAmount ();
			LevelList.Grid.Reposition ();
			gameObject.Destroy ();
		}

		void OnReturnedToPool ()
		{
			// Clears the slot index, level and grid so a pooled entry can be reused for another
			// level.
			Index = -1;
			level = null;
			Grid = null;
			gameObject.SetSaturation(1);
		}
		#endregion

    }
}
