// Stands in for the Spil Games SDK (Spil.Instance): analytics calls are kept in a list and logged,
// remote config answers from a local file or nothing, rewarded videos come and go as
// SpilAdsStandIn says (none by default), the privacy settings ask for the parental gate first.
// Built into Assembly-CSharp, as the SDK's own scripts are, beside src/SpilGames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using SpilGames.Unity.Base.SDK;
using SpilGames.Unity.Helpers.PlayerData;
using UnityEngine;
using UnityEngine.Hosting;

namespace SpilGames.Unity
{
    public class Spil
    {
        /// <summary>One analytics call as it would be sent: its name and parameters.</summary>
        public class SentEvent
        {
            public string Name;
            public Dictionary<string, object> Parameters;

            public override string ToString()
            {
                var parts = new List<string>();
                foreach (var pair in Parameters) parts.Add(pair.Key + "=" + pair.Value);
                return Name + "(" + string.Join(", ", parts) + ")";
            }
        }

        private static Spil s_Instance;
        private readonly List<SentEvent> sentEvents = new List<SentEvent>();
        private bool privacySettingsRequested;

        public static Spil Instance
        {
            get { return s_Instance ?? (s_Instance = new Spil()); }
        }

        public event Action<enumAdType> OnAdAvailable;
        public event Action<enumAdType> OnAdNotAvailable;
        public event Action OnAdStarted;
        public event Action<SpilAdFinishedResponse> OnAdFinished;
        public event Action OnOpenParentalGate;

        /// <summary>The analytics calls made so far (stand-in's record).</summary>
        public IList<SentEvent> SentEvents
        {
            get { return sentEvents.AsReadOnly(); }
        }

        /// <summary>The local config file GetConfigValue reads: a JSON object of keys and values.</summary>
        public static string ConfigPath
        {
            get { return Path.Combine(Application.streamingAssetsPath, "defaultGameConfig.json"); }
        }

        // ---------------------------------------------------------------- analytics

        public void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
        {
            var sent = new SentEvent { Name = eventName, Parameters = new Dictionary<string, object>(parameters ?? new Dictionary<string, object>()) };
            sentEvents.Add(sent);
            Debug.Log("[Spil stand-in] " + sent);
        }

        public void TrackLevelStartEvent(string level)
        {
            SendCustomEvent("levelStart", new Dictionary<string, object> { { "level", level } });
        }

        public void TrackLevelCompleteEvent(string level)
        {
            SendCustomEvent("levelComplete", new Dictionary<string, object> { { "level", level } });
        }

        public void TrackLevelFailedEvent(string level)
        {
            SendCustomEvent("levelFailed", new Dictionary<string, object> { { "level", level } });
        }

        public void TrackPlayerDiesEvent(string level)
        {
            SendCustomEvent("playerDies", new Dictionary<string, object> { { "level", level } });
        }

        public void TrackIAPPurchasedEvent(string skuId, string transactionId, string purchaseToken, string reason, string location)
        {
            SendCustomEvent("iapPurchased", new Dictionary<string, object> { { "skuId", skuId }, { "transactionId", transactionId }, { "token", purchaseToken }, { "reason", reason }, { "location", location } });
        }

        public void TrackIAPRestoredEvent(string skuId, string originalTransactionId, string originalPurchaseDate)
        {
            SendCustomEvent("iapRestored", new Dictionary<string, object> { { "skuId", skuId }, { "originalTransactionId", originalTransactionId }, { "originalPurchaseDate", originalPurchaseDate } });
        }

        public void TrackIAPFailedEvent(string error, string skuId)
        {
            SendCustomEvent("iapFailed", new Dictionary<string, object> { { "error", error }, { "skuId", skuId } });
        }

        public void TrackWalletInventoryEvent(string reason, string location, List<TrackingCurrency> currencies, List<TrackingItem> items, string reasonDetails, string transactionId)
        {
            var parameters = new Dictionary<string, object> { { "reason", reason }, { "location", location } };
            foreach (var currency in currencies ?? new List<TrackingCurrency>())
                parameters["currency." + currency.name] = currency.delta + " -> " + currency.currentBalance;
            foreach (var item in items ?? new List<TrackingItem>())
                parameters["item." + item.name] = item.delta;
            SendCustomEvent("walletInventoryEvent", parameters);
        }

        // ---------------------------------------------------------------- remote config

        /// <summary>The value of the key in the local config file, or null without file or key.</summary>
        public string GetConfigValue(string key)
        {
            if (string.IsNullOrEmpty(key) || !File.Exists(ConfigPath)) return null;
            using (var document = JsonDocument.Parse(File.ReadAllText(ConfigPath)))
            {
                JsonElement value;
                if (document.RootElement.ValueKind != JsonValueKind.Object || !document.RootElement.TryGetProperty(key, out value)) return null;
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            }
        }

        // ---------------------------------------------------------------- ads

        /// <summary>Asks the ad network for a rewarded video; it answers available or not at once.</summary>
        public void RequestRewardVideo()
        {
            if (SpilAdsStandIn.Available) RaiseAvailable();
            else RaiseNotAvailable();
        }

        /// <summary>
        /// Plays the rewarded video: OnAdStarted now, OnAdFinished ("close" when watched, "dismiss"
        /// when not) at the end of the frame. Without a video the network answers not available
        /// and finished with reason "notAvailable".
        /// </summary>
        public void PlayVideo()
        {
            if (!SpilAdsStandIn.Available)
            {
                RaiseNotAvailable();
                Finish("notAvailable");
                return;
            }

            Debug.Log("[Spil stand-in] rewarded video started");
            if (OnAdStarted != null) OnAdStarted();
            string reason = SpilAdsStandIn.NextAdResult == SpilAdsStandIn.AdResult.Watched ? "close" : "dismiss";
            Action finish = null;
            finish = () =>
            {
                Engine.FrameEnded -= finish;
                Finish(reason);
            };
            Engine.FrameEnded += finish;
        }

        internal void RaiseAvailable()
        {
            if (OnAdAvailable != null) OnAdAvailable(enumAdType.RewardVideo);
        }

        internal void RaiseNotAvailable()
        {
            if (OnAdNotAvailable != null) OnAdNotAvailable(enumAdType.RewardVideo);
        }

        private void Finish(string reason)
        {
            Debug.Log("[Spil stand-in] rewarded video finished: " + reason);
            if (OnAdFinished != null) OnAdFinished(new SpilAdFinishedResponse { type = "rewardVideo", reason = reason });
        }

        // ---------------------------------------------------------------- privacy and parental gate

        /// <summary>Asks the game to show its parental gate; the settings open once it is passed.</summary>
        public void ShowPrivacyPolicySettings()
        {
            privacySettingsRequested = true;
            if (OnOpenParentalGate != null) OnOpenParentalGate();
        }

        public void ClosedParentalGate(bool passed)
        {
            if (privacySettingsRequested && passed)
            {
                Debug.Log("[Spil stand-in] privacy policy settings shown");
            }
            privacySettingsRequested = false;
        }

        /// <summary>Forgets the recorded events (between tests).</summary>
        internal void Reset()
        {
            sentEvents.Clear();
            privacySettingsRequested = false;
        }
    }
}
