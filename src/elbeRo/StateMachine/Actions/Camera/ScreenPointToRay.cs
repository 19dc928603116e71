/*
 * On state entry, casts a ray from the resolved camera through a screen-space point. The ray's
 * origin and direction are written into two referenced vector parameters. Nothing is written when
 * no camera is found.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: ScreenPointToRay")]
    public sealed class ScreenPointToRay : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// Pixel coordinates measured from the bottom-left corner; Unity ignores the z component
        /// for this call.
        /// </summary>
        [SerializeField]
        private Vector3Parameter screenPoint = null;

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
                Ray ray = cameraComponent.ScreenPointToRay(this.screenPoint);

                // The direction comes from Unity's Ray and is unit length.
                rayOrigin.Value = ray.origin;
                rayDirection.Value = ray.direction;
            }
        }

        #endregion Public Methods
    }
}
