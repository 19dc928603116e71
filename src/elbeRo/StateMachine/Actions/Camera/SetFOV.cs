/*
 * On state entry, sets the resolved camera's field of view from a float parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: Set Field of View")]
    public sealed class SetFOV : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// Vertical angle in degrees, used by perspective cameras; converted implicitly on
        /// assignment.
        /// </summary>
        [SerializeField]
        private FloatParameter fov = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                cameraComponent.fieldOfView = this.fov;
            }
        }

        #endregion Public Methods
    }
}
