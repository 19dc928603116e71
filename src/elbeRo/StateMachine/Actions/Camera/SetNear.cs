/*
 * On state entry, sets the resolved camera's near clip plane from a float parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: Set Near Clip Plane")]
    public sealed class SetNear : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// Distance from the camera in world units closer than which nothing is rendered.
        /// </summary>
        [SerializeField]
        private FloatParameter near = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                cameraComponent.nearClipPlane = this.near;
            }
        }

        #endregion Public Methods
    }
}
