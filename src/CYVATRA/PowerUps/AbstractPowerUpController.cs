/*
 * Base component for power-up controllers, holding a LostControl flag that subclasses can override
 * to react on change.
 */
using elbeRo.General;
using UnityEngine;

namespace CYVATRA.PowerUps
{
    [AddComponentMenu("")]
    public abstract class AbstractPowerUpController : CachedMonoBehaviour
    {
        private bool lostControl;

        public virtual bool LostControl
        {
            get { return lostControl; }
            set { this.lostControl = value; }
        }
    }
}
