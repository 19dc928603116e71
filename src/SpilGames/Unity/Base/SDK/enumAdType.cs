using UnityEngine;

namespace SpilGames.Unity.Base.SDK
{
    /// <summary>
    /// This enum contains values that represent the different ad types the SDK handles.
    /// </summary>
    public enum enumAdType
    {
        /// <summary>
        /// Reward video's, also know as video's on demand, are ad content that viewers choose to watch in exchange for some reward. A developer uses rewards to encourage the player to watch a Reward Ad.
        /// </summary>
        RewardVideo,
        
        /// <summary>
        /// Interstitial ads are loaded and shown in full-screen by the developer during crucial transition points in their application.
        /// </summary>
        Interstitial,
        
        /// <summary>
        /// Default more apps ad in AppLovin. This displays cross-promotional ads for other titles in your AppLovin account.
        /// </summary>
        MoreApps,
        
        /// <summary>
        /// We don't know which type the user is requesting.
        /// </summary>
        Unknown
    }
}
