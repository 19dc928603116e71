/*
 * On state entry, applies a layer bitmask to the resolved camera's culling mask.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: Set Culling Mask")]
    public sealed class SetCullingMask : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// -1 sets every bit, so by default the camera renders all layers.
        /// </summary>
        [SerializeField]
        private LayerMask cullingMask = -1;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                cameraComponent.cullingMask = this.cullingMask;
            }
        }

        #endregion Public Methods
    }
}
