/*
 * On state entry, converts a screen-space point of the resolved camera into viewport space and
 * writes it into a referenced parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: ScreenToViewportPoint")]
    public sealed class ScreenToViewportPoint : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// Pixel coordinates; on a camera filling a 1920 by 1080 screen, (960, 540) maps to (0.5,
        /// 0.5), the viewport centre.
        /// </summary>
        [SerializeField]
        private Vector3Parameter screenPoint = null;

        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector3Parameter viewportPoint = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                viewportPoint.Value = cameraComponent.ScreenToViewportPoint(this.screenPoint);
            }
        }

        #endregion Public Methods
    }
}
