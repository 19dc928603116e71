using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Gets the physical friction of an object and sets it to a FloatParameter. 
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Drag")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-drag.html")]
    public sealed class GetDrag : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private FloatParameter drag;
      
        /// <summary>
        /// Reads drag once, on state entry; later changes to the body are not copied. If
        /// Rigidbody2D is null or destroyed, drag keeps its previous value.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                drag.Value = Rigidbody2D.drag;
            }
        }
    }
}
