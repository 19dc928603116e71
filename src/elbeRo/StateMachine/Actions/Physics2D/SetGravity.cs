/*
 * Sets the global 2D physics gravity vector from the gravity parameter once, when the state is
 * entered.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Set the gravity vector.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: Set Gravity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D-gravity.html")]
    public sealed class SetGravity : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter gravity;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // The setting is global and persists after the state exits.
            UnityEngine.Physics2D.gravity = this.gravity;
        }
    }
}
