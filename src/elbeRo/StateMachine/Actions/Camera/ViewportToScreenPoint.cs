/*
 * On state entry, converts a viewport point of the resolved camera to pixel coordinates and writes
 * the result into a referenced parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: ViewportToScreenPoint")]
    public sealed class ViewportToScreenPoint : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// Viewport coordinates run 0 to 1; on a camera filling a 1920 by 1080 screen, (0.5, 0.5)
        /// becomes (960, 540).
        /// </summary>
        [SerializeField]
        private Vector3Parameter viewportPoint = null;

        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector3Parameter screenPoint = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                this.screenPoint.Value = cameraComponent.ViewportToScreenPoint(this.viewportPoint);
            }
        }

        #endregion Public Methods
    }
}
