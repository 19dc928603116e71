using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Interpolation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-interpolation.html")]
    /// <summary>
    /// Interpolation allows you to smooth out the effect of running physics at a fixed frame rate.
    /// </summary>
    public sealed class SetInterpolation : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Defaults to Interpolate, which smooths rendered motion between fixed physics steps by
        /// drawing between the last two step poses.
        /// </summary>
        [SerializeField]
        private RigidbodyInterpolation2D interpolation = RigidbodyInterpolation2D.Interpolate;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                Rigidbody2D.interpolation = interpolation;
            }
        }
    }
}
