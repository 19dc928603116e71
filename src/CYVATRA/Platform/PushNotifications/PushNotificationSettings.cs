/*
 * Notification asset holding a localized title and message, a delay and a list of attached
 * components. Scheduling state lives in player prefs keyed by the asset name. TimeScheduled
 * defaults to DateTime.MaxValue, so an unscheduled notification never counts as shown, and
 * WasBehaviourExecuted records whether the components' OnShown already ran. ExecuteBehaviour sets
 * that flag and runs the components, while Reset clears both values only for recurring
 * notifications.
 */
using System;
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using elbeRo.Platform;
using elbeRo.Attributes;
using elbeRo.Extensions;
using CYVATRA.Platform.PushNotifications.Components;
using UnityEngine;
using elbeRo.Localization;

namespace CYVATRA.Platform.PushNotifications
{
	public sealed class PushNotificationSettings : IdAsset
	{
        [SerializeField, HideInInspector, LocalizedString]
        private string title;

        [SerializeField, HideInInspector, LocalizedString]
        private string message;

        [SerializeField, TimeSpan]
        private float time;

        [SerializeField]
        private bool recurring = true;

        [SerializeField, VerifyNotNull, HideInInspector, VerifyContiguous]
	    private List<AbstractPushNotificationComponent> components;

	    public string Title { get { return title; } }

        public string LocalizedMessage
        {
            get
            {
                // The first non-null component supplies the message only when its OverrideMessage
                // is set; otherwise the notification's own key is localized.
                var component = GetComponent<AbstractPushNotificationComponent>();
                if (component && component.OverrideMessage) return component.LocalizedNewMessage;

                return Localizer.Get(message);
            }
        }

	    /// <summary>
	    /// Stored under the asset name, so assets with the same name share this value;
	    /// DateTime.MaxValue means not scheduled.
	    /// </summary>
	    public DateTime TimeScheduled
	    {
	        get { return PlayerPrefsManager.GetObject(name + ".TimeScheduled", DateTime.MaxValue); }
	        set { PlayerPrefsManager.SetObject(name + ".TimeScheduled", value); }
	    }

        /// <summary>
        /// True once local time reaches the scheduled time; e.g. scheduled for 10:00, it reads true
        /// from 10:00 onward.
        /// </summary>
        public bool WasShown { get { return DateTime.Now >= TimeScheduled; } }

		public bool WasBehaviourExecuted
		{
			get { return PlayerPrefsManager.GetBool(name + ".WasBehaviourExecuted", false); }
			private set {PlayerPrefsManager.SetBool(name + ".WasBehaviourExecuted", value);}
		}

	    public TimeSpan Duration { get { return time.ToTimeSpan(); } }

        private void OnEnable()
        {
            // Creates the list when it is missing, so Reset, ExecuteBehaviour and the searches
            // never loop over a null list.
            if (components == null) components = new List<AbstractPushNotificationComponent>();
        }

	    /// <summary>
	    /// Non-recurring notifications keep their state, so they stay marked as shown and executed.
	    /// </summary>
	    public void Reset()
	    {
            if(recurring)
            {
                TimeScheduled = DateTime.MaxValue;
                WasBehaviourExecuted = false;

                // Reset Component
                for (int i = 0; i < components.Count; i++)
                {
                    components[i].OnReset();
                }
            }
	    }

        public void ExecuteBehaviour()
        {
            // The flag is stored before the components run, and the components then run in list
            // order.
            WasBehaviourExecuted = true;

            for (int i = components.Count, n = 0; n < i; n++)
            {
                var component = components[n];
                component.OnShown();
            }
        }

        /// <summary>
        /// Returns the first non-null component whose type is the given type or derives from it, or
        /// null.
        /// </summary>
        public AbstractPushNotificationComponent GetComponent(Type type)
        {
            for (int i = components.Count, n = 0; n < i; n++)
            {
                var component = components[n];
                var componentType = component.GetType();
                
                if (component && type.IsAssignableFrom(componentType)) return component;
            }

            return null;
        }

        public T GetComponent<T>() where T : AbstractPushNotificationComponent
        {
            for (int i = components.Count, n = 0; n < i; n++)
            {
                var component = components[n];

                if (component && typeof(T).IsAssignableFrom(component.GetType())) return component as T;
            }

            return null;
        }
        
        /// <summary>
        /// Collects every match into a new list in list order; the list is empty when nothing
        /// matches.
        /// </summary>
        public List<AbstractPushNotificationComponent> GetComponents(Type type)
        {
            var result = new List<AbstractPushNotificationComponent>();

            for (int i = components.Count, n = 0; n < i; n++)
            {
                var component = components[n];
                var componentType = component.GetType();

                if (component && type.IsAssignableFrom(componentType)) result.Add(component);
            }

            return result;
        }

        /// <summary>
        /// Returns the stored list itself, so caller changes alter this asset's components.
        /// </summary>
        public List<AbstractPushNotificationComponent> GetComponents()
        {
            return components;
        }

        public List<T> GetComponents<T>() where T : AbstractPushNotificationComponent
        {
            var result = new List<T>();

            for (int i = components.Count, n = 0; n < i; n++)
            {
                var component = components[n];

                if (component && typeof(T).IsAssignableFrom(component.GetType())) result.Add(component as T);
            }
            
            return result;
        }
	}
}
