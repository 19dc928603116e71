/*
 * Overrides the Rigidbody2D's rotational inertia with a FloatParameter's value once when the state
 * is entered.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Inertia")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-inertia.html")]
    /// <summary>
    /// Sets the rotational inertia of the rigidbody2D.
    /// </summary>
    public sealed class SetInertia : AbstractRigidbody2DAction
    {
        [SerializeField]
        private FloatParameter inertia;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // A larger value makes the same torque produce less angular acceleration.
                Rigidbody2D.inertia = inertia;
            }
        }
    }
}
