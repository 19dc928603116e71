/*
 * On state entry, converts a viewport point of the resolved camera to a world position and writes
 * it into a referenced parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: ViewportToWorldPoint")]
    public sealed class ViewportToWorldPoint : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// The z component gives the distance from the camera in world units; with z of 0, a
        /// perspective camera returns its own position.
        /// </summary>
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
                this.worldPoint.Value = cameraComponent.ViewportToWorldPoint(this.viewportPoint);
            }
        }

        #endregion Public Methods
    }
}
