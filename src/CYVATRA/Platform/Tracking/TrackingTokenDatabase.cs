using elbeRo.Database;
using UnityEngine;

namespace CYVATRA.Platform.Tracking
{
	public sealed class TrackingTokenDatabase : AbstractGenericObjectDatabase<TrackingTokenData>
	{
        /// <summary>
        /// Expects a tier string such as "tier5", as returned by GetTierBySku. Returns an empty
        /// string when the database is unavailable or has no token for the tier.
        /// </summary>
        public static string GetTokenByTier(string tier)
        {
            AbstractGenericObjectDatabase<TrackingTokenData> db;

            if(RuntimeDatabaseManager.TryGetDatabase(out db))
            {
                TrackingTokenData data = db.FindFirst(item => (item as TrackingTokenData).Tier == tier) as TrackingTokenData;
                return data != null ? data.Token : string.Empty;
            }

            return string.Empty;
        }
	}
}
