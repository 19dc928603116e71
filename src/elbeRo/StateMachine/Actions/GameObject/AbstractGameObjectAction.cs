/*
 * Base class for GameObject actions: it holds the serialized target parameter and exposes that
 * parameter's current value through the protected GameObject property.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.GameObject
{
	public abstract class AbstractGameObjectAction : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField] private Parameters.GameObjectParameter gameObject;
		protected UnityEngine.GameObject GameObject
		{
			get {
				return gameObject.Value;
			}
		}

		#endregion
	}
}
