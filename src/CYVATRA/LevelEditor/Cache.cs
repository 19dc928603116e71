using System.Collections.Generic;

namespace CYVATRA.LevelEditor {
	/// <summary>
	/// Generic key/value cache.
	/// </summary>
	[UnityEngine.AddComponentMenu ("CYVATRA/LevelEditor/Cache")]
	public class Cache<Key, Value> {
		// Stored data by key.
		Dictionary<Key, Value> cache = new Dictionary<Key, Value> ();
		
		/// <summary>
		/// Sets the selected types data.
		/// </summary>
		/// <param name="type">Type of data</param>
		/// <param name="data">Object of data</param>
		public void Set (Key type, Value data)
		{
			// Assigning through the indexer overwrites an existing key, where Add would throw.
			cache[type] = data;
		}

		/// <summary>
		/// Gets the data stored for the key, or the default value.
		/// </summary>
		public Value Get (Key type)
		{
			// A missing key returns default(Value), null or 0, which cannot be told apart from a
			// stored default.
			if (cache.ContainsKey (type)) {
				return cache [type];
			} else {
				return default(Value);
			}
		}
	}

}
