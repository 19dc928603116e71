/*
 * On state entry, copies the event mask of the resolved camera into the eventMask field, as a
 * bitfield with one bit per layer.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: Get Event Mask")]
    public sealed class GetEventMask : AbstractCameraAction
    {
        #region Variables

        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        private LayerMask eventMask;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                // Skipped when no camera is resolved, so the field keeps its previous value.
                this.eventMask.value = cameraComponent.eventMask;
            }
        }

        #endregion Public Methods
    }
}
