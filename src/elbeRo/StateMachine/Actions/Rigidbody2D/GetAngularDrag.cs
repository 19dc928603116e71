/*
 * Reads the Rigidbody2D's angular drag on state entry and writes it into a referenced float
 * parameter for later actions to use; with no body present, the parameter keeps its previous
 * value.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// The angular drag of the Rigidbody2D.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Angular Drag")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-angularDrag.html")]
    public sealed class GetAngularDrag : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.FloatParameter angularDrag;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                angularDrag.Value = Rigidbody2D.angularDrag;
            }
        }
    }
}
