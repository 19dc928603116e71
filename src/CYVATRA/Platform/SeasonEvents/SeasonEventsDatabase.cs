/*
 * Returns the first season event settings whose SeasonEvent equals the requested value. It returns
 * null when none matches or the database is not available.
 */
using elbeRo.Database;
using CYVATRA.GameLogic;

namespace CYVATRA.Platform.SeasonEvents
{
	public sealed class SeasonEventsDatabase : AbstractGenericObjectDatabase<SeasonEventSettings>
	{
	    public static SeasonEventSettings GetSeasonEventByType(SeasonEvent seasonEvent)
	    {
	        AbstractGenericObjectDatabase<SeasonEventSettings> db;

            if(RuntimeDatabaseManager.TryGetDatabase(out db))
            {
                return db.FindFirst(item => (item as SeasonEventSettings).SeasonEvent == seasonEvent) as SeasonEventSettings;
            }

	        return null;
	    }
	}
}
