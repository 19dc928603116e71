/*
 * On state entry, sets the resolved camera's depth from an int parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: Set Depth")]
    public sealed class SetDepth : AbstractCameraAction
    {
        #region Variables

        /// <summary>
        /// Converted implicitly on assignment; a camera with a higher depth draws over those with a
        /// lower one.
        /// </summary>
        [SerializeField]
        private IntParameter depth = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Camera cameraComponent = this.Camera;

            if (cameraComponent)
            {
                cameraComponent.depth = this.depth;
            }
        }

        #endregion Public Methods
    }
}
