using System.Collections.Generic;
using System.Linq;
using CYVATRA.LevelEditor.CloudStorage;
using CYVATRA.LevelEditor.UI.Dialogues;
using UnityEngine;
using elbeRo.General;
using elbeRo.Platform;

namespace CYVATRA.LevelEditor {

	/// <summary>
	/// Level loading system used by LevelEditor.
	/// </summary>
	[AddComponentMenu("CYVATRA/LevelEditor/Load Window")]
	
	public sealed class LoadWindow : CachedMonoBehaviour  {
	
		[SerializeField]
		UIInput inputField = null;			
		[SerializeField]
		GameObject submitButton = null;

		/// <summary>
		/// One capacity is shared by two caches, found levels and missing ids. Each is a ring of
		/// this size kept in player prefs.
		/// </summary>
		[SerializeField]
		int maximumCachedLevels = 10;
			
		SaveData loadedLevel = null;		
		string requestedLevelId = string.Empty;			
		/// <summary>
		/// The web service callbacks only set these flags. Update acts on them, waiting until the
		/// loading bar reports done.
		/// </summary>
		bool callbackLoadingFinished = false;
		bool callbackLoadingFailed = false;
		bool loadingBarFinished = false;
		bool usingCachedData = false;
		bool loadingInProgress;
		
		protected override void Awake() 
		{
			base.Awake();
			
			if (submitButton) UIEventListener.Get(submitButton).onClick = HandleSubmitButtonClickEvent;
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			
			inputField.value = string.Empty;
		}

		#region Update Method
		/// <summary>
		/// Handling logic for the request callback, and for displaying correct error messages.
		/// </summary>
		public void Update() {

			//Sets the success state of the loading dialogue once the level has been loaded.
			if (callbackLoadingFinished)
			{
				LoadingDialogue.Instance.BackgroundLoadingState = LoadingDialogue.LoadingState.Success;
				loadingInProgress = false;
			}
			//Sets the failure state of the loading dialogue if the level fails to download.
			if (callbackLoadingFailed)
			{
				LoadingDialogue.Instance.BackgroundLoadingState = LoadingDialogue.LoadingState.Failure;
				loadingInProgress = false;
			}
		
			//If the level was downloaded successfully through the request, and the loading bar has finished,
			//we then load the level.
			if (callbackLoadingFinished && loadingBarFinished)
			{
				// Levels taken from the cache are not written back into it.
				if(!usingCachedData)
				{
					CacheData();
				}
				
				// Cleared before the version check, so a level from a newer version is reported
				// once, not every frame.
				callbackLoadingFinished = false;
				
				int currentVersion = Settings.Version;
				// Levels saved by a newer game are refused. For example, a level with version "12"
				// on game version 11 shows the update message.
				if(currentVersion < int.Parse( loadedLevel.Version ) )
				{
					ErrorMessageDialogue.Instance.Show( "LevelEditor.UpdateVersion", "OK", delegate () { } );
					return;
				}
				else
				{
					Utilities.IsTestMode = false;
					Utilities.LoadLevel(Utilities.CustomLevel, loadedLevel);
					
					CYVATRA.Level.LevelManager.StartLevel(Utilities.CustomLevel);
				}				
			}

			//If there is a failure with loading, or request has not finished, but the loading bar has finished,
			//then a error message is displayed..
			if(callbackLoadingFailed || loadingInProgress)
			{
				// Not-found is reported only once the bar finishes. A request still running at
				// that point is reported too, but only a failed one caches its id as missing.
				if(loadingBarFinished)
				{
					if(callbackLoadingFailed)
					{
						CacheFailData();
					}
					
					callbackLoadingFailed = false;
					loadingInProgress = false;

					ErrorMessageDialogue.Instance.Show( "LevelEditor.LevelNotFound", "OK", delegate () { } );
					Debug.Log("Level with id \"" + requestedLevelId + "\" does not exist.");
				}
			}

			// Reset every frame, so the bar's completion is acted on only in the frame right after
			// its callback.
			loadingBarFinished = false;
		}
		#endregion Update Method
		
		/// <summary>
		/// Used in conjuction with the UIInput object's submit button.
		/// </summary>
		public void HandleInputFieldSubmission()
		{
			//Sets the requested level id to the string value of the input field.
			requestedLevelId = inputField.value;
			
			SaveData preLoaded = null;

			//If the level is in the list of already failed loading levels. Do not load.
			List<string> failKeyList = PlayerPrefsManager.GetObject<List<string>>("LevelEditor.Cache.LoadedLevelFailKeys");
			// An id already cached as missing is rejected at once, with no server request and no
			// loading dialogue.
			if (failKeyList != null) {
				if (failKeyList.Contains ( requestedLevelId )) {
					ErrorMessageDialogue.Instance.Show ("LevelEditor.LevelNotFound", "OK", delegate() {
					});

					Debug.Log ("Additional request for non-existent level; Aborting...");
					return;
				}
			}
			
			//Next load cached level data.
			List<SaveData> levelList = PlayerPrefsManager.GetObject<List<SaveData>>("LevelEditor.Cache.LoadedLevels");
			if ( levelList != null ) {
				preLoaded = levelList.FirstOrDefault ( delegate ( SaveData level ) {
					return level.Id == requestedLevelId;
				});
			}
		
			//If the requested level has been previously loaded, use the cached data.
			if ( preLoaded != null ) {
				// On a cache hit the level still starts only after the loading bar completes.
				loadedLevel = preLoaded;
				callbackLoadingFinished = true; 
				
				usingCachedData = true;
				
				Debug.Log ("Using cached data for: " + requestedLevelId);
			//Else request it from server.
			} else {
				ILevelEditorCloudStorage webService = Settings.GetCloudServiceImplementation();
				//Begins request from webservice.
				loadingInProgress = true;
				webService.LoadLevelById(requestedLevelId, 
											delegate(SaveData level)
											{
												Debug.Log("Success!");
												
												this.loadedLevel = level;
												this.callbackLoadingFinished = true;
												this.usingCachedData = false;
											},
											delegate()
											{
												Debug.Log("Failure!");
												this.callbackLoadingFailed = true;
											}
				);
			}
			
			//LoadingDialogue transisition.
			LoadingDialogue.Instance.Show("LevelEditor.Loading", 
											delegate(bool success) {
												this.loadingBarFinished = true;
											} 
			);	
		}
	
		void HandleSubmitButtonClickEvent(GameObject go)
		{
			if (inputField != null)
			{
				// Goes through the input's own submit path rather than calling the handler
				// directly.
				inputField.Submit();
			}
		}
		
		/// <summary>
		/// Caches data using PlayerPrefsManager.
		/// </summary>
		void CacheData()
		{			
			// Ring write. With a capacity of 10 and 10 stored levels at index 3, the new level
			// replaces slot 3 and the index becomes 4. From index 9 it wraps to 0.
			int currentLevelIndex = PlayerPrefsManager.GetInt("LevelEditor.Cache.LoadedLevelsKey");
			
			List<SaveData> currentLevelList = PlayerPrefsManager.GetObject<List<SaveData>>("LevelEditor.Cache.LoadedLevels");
			if (currentLevelList == null) {
				currentLevelList = new List<SaveData>();
			}
			
			// An already cached level leaves both the list and the index unchanged.
			if (currentLevelList.Contains(loadedLevel))
				return;
			
			if (currentLevelList.Count != maximumCachedLevels) {
				currentLevelList.Add (loadedLevel);
			} else {
				currentLevelList [currentLevelIndex] = loadedLevel;	
			}
			
			currentLevelIndex = ((currentLevelIndex + 1) < maximumCachedLevels ?  (currentLevelIndex + 1) : 0);
			PlayerPrefsManager.SetInt("LevelEditor.Cache.LoadedLevelsKey", currentLevelIndex);
			PlayerPrefsManager.SetObject("LevelEditor.Cache.LoadedLevels", currentLevelList);
		}
		
		/// <summary>
		/// Uses the same ring scheme with its own index key, storing ids that were reported
		/// missing.
		/// </summary>
		void CacheFailData()
		{			
			//Get the index of the current failed level.
			int currentFailIndex = PlayerPrefsManager.GetInt("LevelEditor.Cache.LoadingFailedKey");
			
			//Grab the current list of failed keys.
			List<string> currentFailList = PlayerPrefsManager.GetObject<List<string>>("LevelEditor.Cache.LoadedLevelFailKeys");
			if (currentFailList == null) {
				currentFailList = new List<string>();
			}
			
			//If the list contains the resquested level id, do not add
			if (currentFailList.Contains(requestedLevelId))
				return;
			
			//If the list count is not max range, add the last failed id.
			if (currentFailList.Count != maximumCachedLevels) {
				currentFailList.Add ( requestedLevelId );
			}
			else
			{
				//If the list is at max range, replace the id at the current index.
				currentFailList[currentFailIndex] = requestedLevelId;
			}

			//increase the failed index, and put it into the player prefs.
			currentFailIndex = (currentFailIndex + 1 < maximumCachedLevels ?  currentFailIndex + 1 : 0);
			PlayerPrefsManager.SetInt("LevelEditor.Cache.LoadingFailedKey", currentFailIndex);
			PlayerPrefsManager.SetObject("LevelEditor.Cache.LoadedLevelFailKeys", currentFailList);
		}
	}
}
