/*
 * Base for camera actions. Each read of the Camera property looks up the Camera component on the
 * game object held in cameraObject.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Camera
{
    public abstract class AbstractCameraAction : SerializedAction, IStateMachineAction
    {
        #region Variables

        [SerializeField]
        private GameObjectParameter cameraObject = null;

        #endregion Variables

        #region Properties

        protected UnityEngine.Camera Camera
        {
            get
            {
                // Yields null when the parameter holds no live object or the object has no Camera,
                // so subclasses test the result before using it.
                return this.cameraObject.Value ?
                    this.cameraObject.Value.GetComponent<UnityEngine.Camera>() : null;
            }
        }

        #endregion Properties
    }
}
