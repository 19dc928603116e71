/*
 * Configuration asset for one season event: its SeasonEvent value, the main-menu world with its
 * position and a trainer object. It also holds a free costume with auto-buy and auto-equip
 * switches and a list of attached components. SeasonEventsDatabase finds an asset by its
 * SeasonEvent value. The component helpers search the list in order by type, just as
 * PushNotificationSettings does.
 */
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using UnityEngine;

namespace CYVATRA.Platform.SeasonEvents
{
    public sealed class SeasonEventSettings : IdAsset
    {
        [SerializeField] private SeasonEvent seasonEvent;

        [Header("World Replacement"), VerifyNotNull, SerializeField]
        private GameObject mainMenuWorld;

        [SerializeField]
        private Vector3 mainMenuWorldPosition = Vector3.zero;

        [VerifyNotNull, SerializeField, Header("Trainer Replacement")]
        private GameObject mainMenuTrainer;

        [Header("Costume Settings"), SerializeField]
        private CostumeItem freeCostume;

        [SerializeField]
        private bool autoBuyCostume = true;

        [SerializeField]
        private bool autoEquipCostume = true;

        [SerializeField, VerifyNotNull, HideInInspector, VerifyContiguous]
        private List<AbstractSeasonEventComponent> components;

        public SeasonEvent SeasonEvent { get { return seasonEvent; } }
        public GameObject MainMenuWorld { get { return mainMenuWorld; } }
        public Vector3 MainMenuWorldPosition { get { return mainMenuWorldPosition; } }
        public GameObject MainMenuTrainer { get { return mainMenuTrainer; } }
        /// <summary>
        /// FreeCostume is the only property with a setter, so the costume can be replaced at
        /// runtime.
        /// </summary>
        public CostumeItem FreeCostume { get { return freeCostume; } set {freeCostume = value;}}
        public bool AutoBuyCostume { get { return autoBuyCostume; } }
        public bool AutoEquipCostume { get { return autoEquipCostume; } }

        private void OnEnable()
        {
            // Creates the list when it is missing, so the component searches never loop over a
            // null list.
            if (components == null) components = new List<AbstractSeasonEventComponent>();
        }

        /// <summary>
        /// Returns the first non-null component whose type is the given type or derives from it, or
        /// null when none matches.
        /// </summary>
        public AbstractSeasonEventComponent GetComponent(System.Type type)
        {
            for (int i = components.Count, n = 0; n < i; n++)
            {
                var component = components[n];
                var componentType = component.GetType();

                if (component && type.IsAssignableFrom(componentType)) return component;
            }

            return null;
        }

        public T GetComponent<T>() where T : AbstractSeasonEventComponent
        {
            for (int i = components.Count, n = 0; n < i; n++)
            {
                var component = components[n];

                if (component && typeof (T).IsAssignableFrom(component.GetType())) return component as T;
            }

            return null;
        }

        /// <summary>
        /// Builds a new list with every match in list order; the list is empty when nothing
        /// matches.
        /// </summary>
        public List<AbstractSeasonEventComponent> GetComponents(System.Type type)
        {
            var result = new List<AbstractSeasonEventComponent>();

            for (int i = components.Count, n = 0; n < i; n++)
            {
                var component = components[n];
                var componentType = component.GetType();

                if (component && type.IsAssignableFrom(componentType)) result.Add(component);
            }

            return result;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so caller edits change this asset.
        /// </summary>
        public List<AbstractSeasonEventComponent> GetComponents()
        {
            return components;
        }

        public List<T> GetComponents<T>() where T : AbstractSeasonEventComponent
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
