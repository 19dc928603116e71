/*
 * Holds a tier and per-store token strings. Token returns only the Google token, and Tier returns
 * the enum member name such as "tier5".
 */
using elbeRo.Database;
using UnityEngine;

namespace CYVATRA.Platform.Tracking
{
	public sealed class TrackingTokenData : IdAsset
	{
        private const string encryptionSecret = "ENCRYPTION_SECRET";

        [SerializeField]
        private TrackingEventDatabase.Tiers tier;

        [SerializeField]
        private string googleToken;  
       
        [SerializeField]
        private string iosToken;

		[SerializeField]
		private string amazonToken = string.Empty; 

        public string Tier{ get{ return tier.ToString(); } }
        public string Token { get { return googleToken; } }
    }
}
