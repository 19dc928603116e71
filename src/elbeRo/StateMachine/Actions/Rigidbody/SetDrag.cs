using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The drag coefficient of the rigidbody that is applied to both directions and the rotation of the rigidbody according to Newton's laws of motion.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Drag")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-drag.html")]
    public sealed class SetDrag : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.FloatParameter drag = 1.0f;
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                // Zero means no damping, and larger values slow linear motion faster. The default
                // of 1 already damps, unlike Unity's default of 0.
                Rigidbody.drag = drag;
            }
        }
    }
}
