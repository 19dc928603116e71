/*
 * Base for behaviours attached to a push notification asset. Each one can replace the
 * notification's message with its own localized text, and each reacts when the notification is
 * shown or reset.
 */
using elbeRo.Attributes;
using elbeRo.Localization;
using UnityEngine;

namespace CYVATRA.Platform.PushNotifications.Components
{
	public abstract class AbstractPushNotificationComponent : ScriptableObject
	{
        [HideInInspector, SerializeField]
        private PushNotificationSettings item;

        [SerializeField]
	    private bool overrideMessage;

        [SerializeField, LocalizedString]
	    private string newMessage = string.Empty;

        public PushNotificationSettings Item { get { return item; } }
	    public bool OverrideMessage { get { return overrideMessage; } }

        public virtual string LocalizedNewMessage
        {
            get { return Localizer.Get(newMessage); }
        }

        public abstract void OnShown();
        public abstract void OnReset();

        /// <summary>
        /// Keeps the component asset out of the hierarchy view every time it is enabled.
        /// </summary>
        protected virtual void OnEnable()
        {
            hideFlags = HideFlags.HideInHierarchy;
        }
	}
}
