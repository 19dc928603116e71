/*
 * Links an IAP SKU to a tier. Tier returns the enum member name as text, e.g. "tier5".
 */
using elbeRo.Database;
using CYVATRA.Attributes;
using UnityEngine;

namespace CYVATRA.Platform.Tracking
{
	public sealed class TrackingEventData : IdAsset
	{
        private const string encryptionSecret = "ENCRYPTION_SECRET";

        [SerializeField]
        private TrackingEventDatabase.Tiers tier;

        [Sku, SerializeField]
        private string sku;

        public string Tier { get{ return tier.ToString(); } }
        public string Sku { get { return sku; } }
    }
}
