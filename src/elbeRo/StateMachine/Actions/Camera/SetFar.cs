/*
 * On state entry, sets the resolved camera's far clip plane from a float parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: Set Far Clip Plane")]
    public sealed class SetFar : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// Distance from the camera in world units beyond which nothing is rendered.
        /// </summary>
        [SerializeField]
        private FloatParameter far = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                cameraComponent.farClipPlane = this.far;
            }
        }

        #endregion Public Methods
    }
}
