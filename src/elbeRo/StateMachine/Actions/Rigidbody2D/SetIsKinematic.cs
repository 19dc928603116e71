/*
 * On state entry, switches the Rigidbody2D between kinematic and physics-driven according to a
 * BoolParameter, which defaults to true.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Is Kinematic")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-isKinematic.html")]
    /// <summary>
    /// Controls whether physics affects the rigidbody2D.
    /// </summary>
    public sealed class SetIsKinematic : AbstractRigidbody2DAction
    {
        [SerializeField]
        private BoolParameter isKinematic = true;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // While true, forces and collisions no longer move the body. The change remains
                // after the state exits.
                Rigidbody2D.isKinematic = isKinematic;
            }
        }
    }
}
