/*
 * Counts every trigger entry by any collider; IceSlide sets the count back to zero when the
 * dolphin leaves the slide.
 */
using System;
using UnityEngine;
using elbeRo.General;

namespace CYVATRA.Show.Tricks
{
    public sealed class IceSlideTriggers : CachedMonoBehaviour
    {
        [SerializeField]
        private int triggerCountForSuccess = 2;

        [NonSerialized]
        public int triggerCount;


        private void OnTriggerEnter(Collider other)
        {
            this.triggerCount++;
        }
    }
}
