using System;
using System.Collections.Generic;
using System.IO;
using elbeRo.Serialization;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using CYVATRA.LevelEditor;

namespace CYVATRA.LevelEditor {

	/// <summary>
	/// Written with BinaryFormatter, so the fields' names and types form the .cyvatra file format.
	/// Renaming a field breaks loading of existing files.
	/// </summary>
	[System.Serializable]
	public class SaveData {
		
		public List<List<Dictionary<string, string>>> Tricksets {
			get {
				return tricksets;
			}
			set {
				tricksets = value;
			}
		}
		
		/// <summary>
		/// List<List<Dictionary<string, string>>> is a 3D system which can contain multiple lists.
		/// Dictionary<string, string> contains all attributes of one trick. (e.g.: type, x_pos, y_pos, etc.)
		/// List<Dictionary<string, string>> contains all tricks of a trickset. (e.g.: a trickset containing 3 poo swings)
		/// List<List<Dictionary<string, string>>> contains all tricksets of a level. (e.g.: a level containing 5 tricksets)
		/// /// </summary>
		List<List<Dictionary<string, string>>> tricksets = new List<List<Dictionary<string, string>>> ();

		public Dictionary<string, object> Data {
			get {
				return data;
			}
			set {
				data = value;
			}
		}

		/// <summary>
		/// Dictionary<string, object> contains all general level specific datas (especially the still permanent trick count tasks).
		/// The second parameter is confused about what kind of type the value is based on the key. (It can either be a int or a bool) 
		/// </summary>
		Dictionary<string, object> data = new Dictionary<string, object> ();
		
		public string FileName {
			get {
				return fileName;
			}
			set {
				fileName = value;
			}
		}
		private string fileName = string.Empty;

		public string Id {
			get {
				return id;
			}
			set {
				id = value;
			}
		}
		private string id = string.Empty;

		public string AlternativeId {
			get {
				return alternativeId;
			}
			set {
				alternativeId = value;
			}
		}
		private string alternativeId = string.Empty;

		// Created date.
		public long Created {
			get {
				return created;
			}
			set {
				created = value;
			}
		}
		private long created = -1;

		// Most used trick id.
		public int MostUsedTrickId {
			get {
				return mostUsedTrickId;
			}
			set {
				mostUsedTrickId = value;
			}
		}
		private int mostUsedTrickId = -1;
		
		// The amount of likes.
		public int Likes {
			get {
				return likes;
			}
			set {
				// Negative values are clamped, so -3 is stored as 0.
				likes = value >= 0 ? value : 0;
			}
		}
		private int likes;

		public bool Submitted {
			get {
				return submitted;
			}
			set {
				submitted = value;
			}
		}
		private bool submitted = false;
		
		// The creator of the level
		public string Creator {
			get {
				return creator;
			}
			set {
				creator = value;
			}
		}
		private string creator = string.Empty;

		// Version
		public string Version {
			get {
				return version;
			}
			set {
				version = value;
			}
		}
		private string version = string.Empty;
		
		#region Static Properties
		static string Path
		{
			get {
				// Includes the trailing slash. GetSavePath and ClearLevelEditorSave both build on
				// it.
				return Application.persistentDataPath + "/";
			}
		}
		#endregion
				
		#region Public methods
		public void AddTrickset(List<Dictionary<string, string>> trickset = null)
		{
			// Passing null adds an empty trickset, so the count always grows by one.
			if (trickset != null) {
				tricksets.Add (trickset);
			} else {
				tricksets.Add (new List<Dictionary<string, string>> ());
			}
		}
		
		public void AddTrick(Dictionary<string, string> trick, int tricksetId)
		{
			// An out-of-range id only logs, and the trick is dropped.
			if (tricksetId >= tricksets.Count) {
				Debug.LogError ("Trickset id is out of bounds!");
				return;
			}
			
			List<Dictionary<string, string>> tmpTrickset = tricksets [tricksetId];
			if (tmpTrickset != null) {
				tmpTrickset.Add (trick);
			}
		}

		/// <summary>
		/// Called from Utilities.GetLevelFromGrid (), this method adds the two specific level datas.
		/// </summary>
		/// <param name="key"> is either CYVATRA.Trick.TrickUtilities.TRICK_COUNT_KEY or CYVATRA.Trick.TrickUtilities.USE_ALL_TRICKS_KEY</param>
		/// <param name="value"> </param>
		public void AddLevelData(string key, int value)
		{
			// A duplicate key logs an error and keeps the first value. Values are stored boxed as
			// ints.
			if (!Data.ContainsKey (key)) {
				Data.Add (key, value);
			} else {
				Debug.LogError ("Key already exists!");
			}
		}
		#endregion
		
		#region Save and load methods
		public string Save (string path)
		{			
			BinaryFormatter bf = new BinaryFormatter ();
			
			bf.Binder = new CustomSerializationBinder ();
			
			// File.Create overwrites any existing file at this path.
			FileStream file = File.Create (path);
						
			bf.Serialize (file, this);
			
			file.Close ();
			
			return path;
		}

		
		public string GetSavePath(string fileName) {
			// The name is fixed by the first call. Asking for "a" and then "b" returns
			// ".../a.cyvatra" both times.
			if (string.IsNullOrEmpty (this.fileName))
				this.fileName = fileName;
			
			return Path + this.fileName + ".cyvatra";
		}
		
		public static SaveData Load(string fullPath) {
			// A missing file logs and returns null, so callers must check for null.
			if (File.Exists(fullPath)) {
				BinaryFormatter bf = new BinaryFormatter ();
				
				bf.Binder = new CustomSerializationBinder ();
				
				FileStream file = File.Open (fullPath, FileMode.Open);
				
				SaveData data = (SaveData)bf.Deserialize (file);
				
				file.Close ();
				
				return data;
			} else {
				Debug.LogError ("Couldn't load the level.");
				return null;
			}
		}
				
		/// <summary>
		/// Clears the cache of an unsuccessful server request, but cyvatra files still preset on the device cause
		/// the LevelEditorConstellation and LevelEditorGameplay constellations are loaded from LoadWindow constellation.
		/// </summary>
		public static void ClearLevelEditorSave()
		{
			string path = Path;
	
			if(Directory.Exists(path))
			{
				// Deletes every .cyvatra file in the top directory, not only this level's.
				string[] files = Directory.GetFiles(path, "*.cyvatra", SearchOption.TopDirectoryOnly);
				if(files != null && files.Length > 0)
				{
					for(int i=0; i<files.Length; i++)
					{
						Debug.Log("deleting: " + files[i]);
						File.Delete(files[i]);
					}
				}
			}
		}
		#endregion
	}
}
