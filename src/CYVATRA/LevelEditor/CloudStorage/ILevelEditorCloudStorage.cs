/*
 * Cloud storage for editor levels: submit a level, load levels by list type, top rated, latest,
 * user or id, and increment counters by id. Results arrive through callbacks, each optional and
 * null by default.
 */
using System;
using System.Collections.Generic;

namespace CYVATRA.LevelEditor.CloudStorage
{
	public interface ILevelEditorCloudStorage
	{
		void SubmitToCloud(SaveData level, Action<string> onSubmitted = null, Action onFailed = null);

		void LoadLevelsByType(LevelType type, Action<SaveData[]> onLoaded = null, Action onFailed = null );

		void LoadTopRatedLevels(Action<SaveData[]> onLoaded = null, Action onFailed = null );

		void LoadLatestLevels(Action<SaveData[]> onLoaded = null, Action onFailed = null );

		void LoadUserLevels(Action<SaveData[]> onLoaded = null, Action onFailed = null );

		void LoadLevelById(string id, Action<SaveData> onLoaded = null, Action onFailed = null );

		void IncrementValuesById(string id, Dictionary < string, int > values, Action onSubmitted = null, Action onFailed = null );
	}
}
