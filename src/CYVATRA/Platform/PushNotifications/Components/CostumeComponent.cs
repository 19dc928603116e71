/*
 * When its notification is shown, asks RewardManager for a costume reward and presents it only if
 * one is returned. Reset has nothing to undo.
 */
using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.Platform.PushNotifications.Components
{
    [AddComponentMenu("Costume")]
	public sealed class CostumeComponent : AbstractPushNotificationComponent
	{
        public override void OnShown()
        {
            var costumeReward = MonoBehaviourSingleton<RewardManager>.Instance.GetCostumeReward();

            if(costumeReward)
            {
                MonoBehaviourSingleton<RewardManager>.Instance.ShowCostumePushNotificationReward(costumeReward);
            }
        }

        public override void OnReset() { }
	}
}
