/*
 * Singleton component that, on awake, asks RuntimeQualitySettings to choose the quality level
 * automatically, unless autoDetectQuality is turned off in the inspector.
 */
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.Platform;

namespace CYVATRA.General
{
    [AddComponentMenu("CYVATRA/General/QualityDetectionCYVATRA")]
    public sealed class QualityDetectionCYVATRA : MonoBehaviourSingleton<QualityDetectionCYVATRA> 
    {
        [SerializeField]
        private bool autoDetectQuality = true;

        protected override void OnAwake()
        {
            base.OnAwake();
            
            // With the flag off, the quality level is left as it is.
            if (autoDetectQuality)
            {
                RuntimeQualitySettings.AutoChooseQualityLevel();
            }
        }
    }
}
