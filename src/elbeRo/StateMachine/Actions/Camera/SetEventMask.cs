/*
 * On state entry, applies a layer bitmask to the resolved camera's event mask.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: Set Event Mask")]
    public sealed class SetEventMask : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// -1 sets every bit, so by default every layer can receive events through this camera.
        /// </summary>
        [SerializeField]
        private LayerMask eventMask = -1;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                cameraComponent.eventMask = this.eventMask;
            }
        }

        #endregion Public Methods
    }
}
