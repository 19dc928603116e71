/*
 * On state entry, reads a world position from the field named viewportPoint and projects it
 * through the resolved camera. The resulting screen position, in pixels, is written into the
 * parameter named worldPoint.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: WorldToScreenPoint")]
    public sealed class WorldToScreenPoint : AbstractCameraAction
    {
        #region Variables

        [SerializeField]
        private Vector3Parameter viewportPoint = null;

        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector3Parameter worldPoint = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                // In the result, z is the distance from the camera in world units; a negative z
                // means the point lies behind the camera.
                this.worldPoint.Value = cameraComponent.WorldToScreenPoint(this.viewportPoint);
            }
        }

        #endregion Public Methods
    }
}
