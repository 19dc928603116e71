/*
 * Holds swipe tuning values (power, length, air and water force and drag, force modifier) copied
 * from ConfigGlobals. Initialize loads the config and copies the values in, then subscribes so
 * that each GlobalsChangedEvent copies them again.
 */
using System;
using elbeRo.EventSystems;
using elbeRo.Singleton;
using CYVATRA.Events;
using Random = UnityEngine.Random;

namespace CYVATRA.Game.Dolphin
{
    [Serializable]
    public sealed class SwipeInput
    {
        public float swipePower;
        public float swipeLength;
        public float swipeAirForce;
        public float swipeAirDrag;
        public float swipeWaterForce;
        public float swipeWaterDrag;
        /// <summary>
        /// The default of 11 holds only until Initialize runs UpdateConfig, which overwrites it
        /// along with the other fields.
        /// </summary>
        public float swipeForceModifier = 11f;

        public void Initialize()
        {
            // Runs before the first read in UpdateConfig.
            ConfigGlobals.Init();

            UpdateConfig();

            // From here on, each globals change re-reads every field, so the fields follow live
            // config edits.
            EventSystem.Instance.AddListener<GlobalsChangedEvent>(HandleGlobalsChangedEvent);
        }

        private void HandleGlobalsChangedEvent(GlobalsChangedEvent e)
        {
            UpdateConfig();
        }

        private void UpdateConfig()
        {
            swipePower = ConfigGlobals.GetFloat(ControlGlobals.SwipePower);
            swipeLength = ConfigGlobals.GetFloat(ControlGlobals.SwipeLength);
            swipeAirForce = ConfigGlobals.GetFloat(ControlGlobals.AirForce);
            swipeAirDrag = ConfigGlobals.GetFloat(ControlGlobals.AirDrag);
            swipeWaterForce = ConfigGlobals.GetFloat(ControlGlobals.WaterForce);
            swipeWaterDrag = ConfigGlobals.GetFloat(ControlGlobals.WaterDrag);
            swipeForceModifier = ConfigGlobals.GetFloat(ControlGlobals.ForceModifier);
        }
    }
}
