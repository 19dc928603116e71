using elbeRo.Database;
using CYVATRA.Level;

namespace CYVATRA.Show
{
	/// <summary>
	/// Database of the show settings, found through the RuntimeDatabaseManager.
	/// </summary>
	public class ShowDatabase : AbstractGenericObjectDatabase<ShowSettings>
	{
		/// <summary>
		/// The first show whose level type fits the level, in database order. Returns null when
		/// no database is registered or no show fits.
		/// </summary>
		public static ShowSettings GetShow(PlayableLevelData level)
		{
			AbstractGenericObjectDatabase<ShowSettings> database;
			if (level && RuntimeDatabaseManager.TryGetDatabase(out database))
			{
				System.Type type = level.GetType();
				return database.FindFirst(show =>
				{
					var settings = show as ShowSettings;
					return settings && settings.LevelType != null && settings.LevelType.IsAssignableFrom(type);
				}) as ShowSettings;
			}

			return null;
		}
	}
}
