/*
 * Copies whether the Rigidbody2D is kinematic into a referenced BoolParameter once, on state
 * entry.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-isKinematic.html")]
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Is Kinematic")]
    /// <summary>
    /// Gets whether physics affects the rigidbody2D.
    /// </summary>
    public sealed class GetIsKinematic : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Defaults to true through an implicit bool conversion. It reflects the body only after
        /// OnStateEnter has run with a live Rigidbody2D.
        /// </summary>
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private BoolParameter isKinematic = true;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Unity's object truth test is false for a missing or destroyed body, and in that case
            // the parameter keeps its previous value.
            if (Rigidbody2D)
            {
                isKinematic.Value = Rigidbody2D.isKinematic;
            }
        }
    }
}
