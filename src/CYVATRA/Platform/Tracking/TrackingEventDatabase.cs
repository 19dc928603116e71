/*
 * Looks up the tier name for a SKU among the loaded TrackingEventData entries.
 */
using elbeRo.Database;
using UnityEngine;

namespace CYVATRA.Platform.Tracking
{
	public sealed class TrackingEventDatabase : AbstractGenericObjectDatabase<TrackingEventData>
	{
        /// <summary>
        /// Member names become the tier strings that TrackingEventData and TrackingTokenData
        /// return. Renaming a member therefore changes the text that tier lookups compare.
        /// </summary>
        public enum Tiers
        {
            tier1,
            tier2,
            tier3,
            tier4,
            tier5,
            tier10,
            tier12,
            tier25
        }

        /// <summary>
        /// Returns an empty string when the database is unavailable or has no entry for the sku.
        /// </summary>
        public static string GetTierBySku(string sku)
        {
            AbstractGenericObjectDatabase<TrackingEventData> db;

            if(RuntimeDatabaseManager.TryGetDatabase(out db))
            {
                TrackingEventData data = db.FindFirst(item => (item as TrackingEventData).Sku == sku) as TrackingEventData;
                if(data != null)
                {
                    return data.Tier;
                }
            }

            return string.Empty;
        }
	}
}
