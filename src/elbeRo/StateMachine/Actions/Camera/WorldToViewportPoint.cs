/*
 * On state entry, projects a world position through the resolved camera into viewport space and
 * writes it into a referenced parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    [AddComponentMenu("Camera/Camera: WorldToViewportPoint")]
    public sealed class WorldToViewportPoint : AbstractCameraAction
    {
        #region Variables

        [SerializeField]
        private Vector3Parameter worldPoint = null;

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
                // A point at the centre of view yields (0.5, 0.5); z is the distance from the
                // camera, negative when the point lies behind it.
                this.viewportPoint.Value = cameraComponent.WorldToViewportPoint(this.worldPoint);
            }
        }

        #endregion Public Methods
    }
}
