/*
 * Copies the Rigidbody2D's freezeRotation flag into a referenced BoolParameter once, when the
 * state is entered. Later changes to the body are not picked up.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Freeze Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-freezeRotation.html")]
    /// <summary>
    /// Gets whether Z-axis rotation of a Rigidbody2D is frozen. 
    /// </summary>
    public sealed class GetFreezeRotation : AbstractRigidbody2DAction
    {
        /// <summary>
        /// The true initializer relies on an implicit conversion from bool. OnStateEnter overwrites
        /// this value whenever a body is present.
        /// </summary>
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private BoolParameter freezeRotation = true;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                freezeRotation.Value = Rigidbody2D.freezeRotation;
            }
        }
    }
}
