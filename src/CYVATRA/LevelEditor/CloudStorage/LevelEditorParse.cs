#if PARSE_DEFINE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using elbeRo.Serialization;
using LevelServer;
using UnityEngine;

namespace CYVATRA.LevelEditor.CloudStorage
{
	/// <summary>
	/// Keeps shared levels on the level server: each is one object holding the level as written
	/// to its .cyvatra file, its public Id, creator and version, and a "likes" counter. The
	/// server's object id becomes the level's AlternativeId, the key that counters are added by.
	/// Callbacks run before the call returns.
	/// </summary>
	public class LevelEditorParse : ILevelEditorCloudStorage
	{
		const int maximumLevelsPerList = 30;

		public void SubmitToCloud(SaveData level, Action<string> onSubmitted = null, Action onFailed = null)
		{
			try
			{
				var fields = new Dictionary<string, string> { { "levelId", level.Id }, { "creator", level.Creator }, { "version", level.Version } };
				LevelRecord record = LevelStore.Create(fields, new Dictionary<string, int> { { "likes", level.Likes } }, ToBytes(level));
				level.AlternativeId = record.ObjectId;
				if (onSubmitted != null) onSubmitted(record.ObjectId);
			}
			catch (Exception e)
			{
				Fail("submit", e, onFailed);
			}
		}

		public void LoadLevelsByType(LevelType type, Action<SaveData[]> onLoaded = null, Action onFailed = null)
		{
			switch (type)
			{
				case LevelType.TopRated:
					LoadTopRatedLevels(onLoaded, onFailed);
					break;
				case LevelType.Latest:
					LoadLatestLevels(onLoaded, onFailed);
					break;
				default:
					LoadUserLevels(onLoaded, onFailed);
					break;
			}
		}

		public void LoadTopRatedLevels(Action<SaveData[]> onLoaded = null, Action onFailed = null)
		{
			Load(r => true, "likes", onLoaded, onFailed);
		}

		public void LoadLatestLevels(Action<SaveData[]> onLoaded = null, Action onFailed = null)
		{
			Load(r => true, null, onLoaded, onFailed);
		}

		/// <summary>
		/// The levels made on any of the player's devices (Settings.DeviceIds), or on this one.
		/// </summary>
		public void LoadUserLevels(Action<SaveData[]> onLoaded = null, Action onFailed = null)
		{
			var devices = new List<string>(Settings.DeviceIds) { SystemInfo.deviceUniqueIdentifier };
			Load(r => devices.Contains(Field(r, "creator")), null, onLoaded, onFailed);
		}

		public void LoadLevelById(string id, Action<SaveData> onLoaded = null, Action onFailed = null)
		{
			Load(r => Field(r, "levelId") == id, null, levels =>
			{
				if (levels.Length > 0)
				{
					if (onLoaded != null) onLoaded(levels[0]);
				}
				else if (onFailed != null)
				{
					onFailed();
				}
			}, onFailed);
		}

		public void IncrementValuesById(string id, Dictionary<string, int> values, Action onSubmitted = null, Action onFailed = null)
		{
			try
			{
				if (!LevelStore.Increment(id, values)) throw new KeyNotFoundException("no level " + id);
				if (onSubmitted != null) onSubmitted();
			}
			catch (Exception e)
			{
				Fail("increment", e, onFailed);
			}
		}

		void Load(Func<LevelRecord, bool> where, string orderBy, Action<SaveData[]> onLoaded, Action onFailed)
		{
			SaveData[] levels;
			try
			{
				levels = LevelStore.Find(where, orderBy, maximumLevelsPerList).Select(FromRecord).ToArray();
			}
			catch (Exception e)
			{
				Fail("query", e, onFailed);
				return;
			}
			if (onLoaded != null) onLoaded(levels);
		}

		static string Field(LevelRecord record, string key)
		{
			string value;
			return record.Fields.TryGetValue(key, out value) ? value : null;
		}

		static void Fail(string what, Exception e, Action onFailed)
		{
			Debug.LogWarning("[LevelEditorParse] " + what + " failed: " + e.Message);
			if (onFailed != null) onFailed();
		}

		static byte[] ToBytes(SaveData level)
		{
			using (var stream = new MemoryStream())
			{
				new BinaryFormatter { Binder = new CustomSerializationBinder() }.Serialize(stream, level);
				return stream.ToArray();
			}
		}

		static SaveData FromRecord(LevelRecord record)
		{
			using (var stream = new MemoryStream(record.Data))
			{
				var level = (SaveData)new BinaryFormatter { Binder = new CustomSerializationBinder() }.Deserialize(stream);
				int likes;
				level.Likes = record.Counters.TryGetValue("likes", out likes) ? likes : 0;
				level.AlternativeId = record.ObjectId;
				level.Submitted = true;
				return level;
			}
		}
	}
}
#endif
