/*
 * Publishes the Rigidbody2D's center of mass in world coordinates to a Vector2Parameter on entry.
 * While everyFrame is set, it publishes it again on every state update.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get World Center Of Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-worldCenterOfMass.html")]
    /// <summary>
    /// The center of mass of the rigidbody in world space (Read Only).
    /// </summary>
    public sealed class GetWorldCenterOfMass : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter worldCenterOfMass;
      
        /// <summary>
        /// When false, later movement of the body is not reflected in the parameter.
        /// </summary>
        [SerializeField]
        private bool everyFrame;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // This value follows the body. For example, a body at (5, 0) with no rotation and
                // local center of mass (0, 1) gives (5, 1).
                worldCenterOfMass.Value = Rigidbody2D.worldCenterOfMass;
            }
        }
        
        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if(everyFrame && Rigidbody2D)
            {
                worldCenterOfMass.Value = Rigidbody2D.worldCenterOfMass;
            }
        }
    }
}
