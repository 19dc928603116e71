/*
 * Sets the Rigidbody2D's mass from a FloatParameter once at state entry.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-mass.html")]
    /// <summary>
    /// Sets Rigidbody2D mass.
    /// </summary>
    public sealed class SetMass : AbstractRigidbody2DAction
    {
        [SerializeField]
        private FloatParameter mass;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // Read through implicit conversion. Doubling the mass halves the acceleration that
                // the same force produces.
                Rigidbody2D.mass = mass;
            }
        }
    }
}
