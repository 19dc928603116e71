/*
 * Base for behaviours attached to a season event asset. It hides itself from the hierarchy on
 * enable and leaves OnSpecialBehaviour to subclasses.
 */
using UnityEngine;

namespace CYVATRA.Platform.SeasonEvents
{
	public abstract class AbstractSeasonEventComponent : ScriptableObject
	{
        [SerializeField, HideInInspector]
        private SeasonEventSettings seasonSettings;

	    public SeasonEventSettings SeasonSettings { get { return seasonSettings; } }

        protected virtual void OnEnable()
        {
            hideFlags = HideFlags.HideInHierarchy;
        }

        public abstract void OnSpecialBehaviour();
	}
}
