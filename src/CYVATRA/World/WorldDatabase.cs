using System.Collections.Generic;
using elbeRo.Database;

namespace CYVATRA.World
{
	/// <summary>
	/// Database of every world asset, found through the RuntimeDatabaseManager like the level
	/// database.
	/// </summary>
	public class WorldDatabase : AbstractGenericObjectDatabase<AbstractWorld>
	{
		/// <summary>
		/// Returns null when no database is registered or no world has the id.
		/// </summary>
		public static AbstractWorld GetWorld(int worldId)
		{
			AbstractGenericObjectDatabase<AbstractWorld> database;
			if (RuntimeDatabaseManager.TryGetDatabase(out database))
			{
				return database.FindFirst(world => world != null && (world as AbstractWorld).WorldId == worldId) as AbstractWorld;
			}

			return null;
		}

		/// <summary>
		/// All worlds of type T (subclasses included) in database order, or an empty list.
		/// </summary>
		public static List<T> GetWorldsOfType<T>() where T : AbstractWorld
		{
			AbstractGenericObjectDatabase<AbstractWorld> database;
			if (RuntimeDatabaseManager.TryGetDatabase(out database))
			{
				return database.FindAll(world => world is T).ConvertAll(world => world as T);
			}

			return new List<T>();
		}
	}
}
