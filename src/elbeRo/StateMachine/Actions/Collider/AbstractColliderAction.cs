/*
 * Abstract base for collider actions that holds the collider in an object parameter for subclasses
 * and has no behaviour of its own.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Collider
{
    public abstract class AbstractColliderAction : SerializedAction, IStateMachineAction
    {
        #region Variables

        [SerializeField]
        protected ObjectParameter colliderParameter;

        #endregion Variables
    }
}
