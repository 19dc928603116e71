/*
 * On state entry, copies the culling mask of the resolved camera into the cullingMask field, as a
 * bitfield with one bit per layer.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: Get Culling Mask")]
    public sealed class GetCullingMask : AbstractCameraAction
    {
        #region Variables

        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        private LayerMask cullingMask;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                // Skipped when no camera is resolved, so the field keeps its previous value.
                this.cullingMask.value = cameraComponent.cullingMask;
            }
        }

        #endregion Public Methods
    }
}
