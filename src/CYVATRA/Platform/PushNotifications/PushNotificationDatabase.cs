/*
 * Returns every push notification entry that matches the predicate, as a typed list. When the
 * database is not available it returns a new empty list, so callers never receive null.
 */
using elbeRo.Database;
using System.Collections.Generic;

namespace CYVATRA.Platform.PushNotifications
{
	public sealed class PushNotificationDatabase : AbstractGenericObjectDatabase<PushNotificationSettings>
	{
	    public static List<PushNotificationSettings> GetNotifications(System.Predicate<PushNotificationSettings> predicate)
	    {
	        AbstractGenericObjectDatabase<PushNotificationSettings> db;

	        if (RuntimeDatabaseManager.TryGetDatabase(out db))
	        {
                return db.FindAll(item => predicate((item as PushNotificationSettings))).ConvertAll(item => item as PushNotificationSettings);
            }

            return new List<PushNotificationSettings>();
	    }
	}
}
