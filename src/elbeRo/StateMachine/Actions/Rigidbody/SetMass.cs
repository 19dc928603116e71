/*
 * Assigns the float parameter to the rigidbody's mass once per state entry; with no rigidbody on
 * the target, entry only runs the base behaviour.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The mass of the rigidbody.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-mass.html")]
    public sealed class SetMass : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.FloatParameter mass;
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.mass = mass;
            }
        }
    }
}
