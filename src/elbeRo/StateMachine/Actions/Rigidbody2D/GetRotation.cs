/*
 * Copies the Rigidbody2D's rotation angle in degrees into a FloatParameter at state entry. It
 * keeps refreshing it on each state update while everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Position")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-rotation.html")]
    /// <summary>
    /// Gets the rotation angle of the Rigidbody.
    /// </summary>
    public sealed class GetRotation : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private FloatParameter rotation;
        
        /// <summary>
        /// Off by default, which leaves a single snapshot taken on entry.
        /// </summary>
        [SerializeField]
        private bool everyFrame;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                rotation.Value = Rigidbody2D.rotation;
            }
        }
        
        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // The copy runs after the base update hook, each time the state machine calls
            // OnStateUpdated.
            if(everyFrame && Rigidbody2D)
            {
                rotation.Value = Rigidbody2D.rotation;
            }
        }
    }
}
