/*
 * On state entry, converts a screen-space point of the resolved camera to a world position and
 * writes it into the parameter named viewportPoint.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: ScreenToWorldPoint")]
    public sealed class ScreenToWorldPoint : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// The z component gives the distance from the camera in world units; with z of 0, a
        /// perspective camera returns its own position.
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
                viewportPoint.Value = cameraComponent.ScreenToWorldPoint(this.screenPoint);
            }
        }

        #endregion Public Methods
    }
}
