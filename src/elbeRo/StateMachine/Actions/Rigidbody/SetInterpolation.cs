using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Interpolation allows you to smooth out the effect of running physics at a fixed frame rate.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Interpolation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-interpolation.html")]
    public sealed class SetInterpolation : AbstractRigidbodyAction
    {
        /// <summary>
        /// Defaults to Interpolate, so the drawn pose trails the physics pose by up to one fixed
        /// step in return for smoother motion.
        /// </summary>
        [SerializeField]
        private RigidbodyInterpolation interpolation = RigidbodyInterpolation.Interpolate;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody)
            {
                Rigidbody.interpolation = interpolation;
            }
        }
    }
}
