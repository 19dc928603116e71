/*
 * Returns the first entry in the loaded news database whose CanBeDisplayed is true. It returns
 * null when nothing qualifies or the database is not available.
 */
using elbeRo.Database;
using elbeRo.Singleton;

namespace CYVATRA.Platform.News
{
	public sealed class NewsDatabase : AbstractGenericObjectDatabase<AbstractNewsSettings>, ISingleton
	{
	    public static INews GetLatestNews()
	    {
	        AbstractGenericObjectDatabase<AbstractNewsSettings> db;

	        if (RuntimeDatabaseManager.TryGetDatabase(out db))
            {
                return db.FindFirst(news => (news as INews).CanBeDisplayed) as INews;
            }

	        return null;
	    }
	}
}
