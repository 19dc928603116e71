/*
 * On state entry, casts a ray from the resolved camera through a viewport point. The ray's origin
 * and direction are written into two referenced vector parameters. Nothing is written when no
 * camera is found.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: ViewportPointToRay")]
    public sealed class ViewportPointToRay : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// Viewport coordinates run from (0, 0) bottom-left to (1, 1) top-right; on a perspective
        /// camera, (0.5, 0.5) gives a ray along its forward axis.
        /// </summary>
        [SerializeField]
        private Vector3Parameter viewportPoint = null;

        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector3Parameter rayOrigin = null;

        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector3Parameter rayDirection = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                Ray ray = cameraComponent.ViewportPointToRay(this.viewportPoint);

                // The direction comes from Unity's Ray and is unit length.
                rayOrigin.Value = ray.origin;
                rayDirection.Value = ray.direction;
            }
        }

        #endregion Public Methods
    }
}
