/*
 * On state entry, applies a serialized interactable flag to the action's GameObject through the
 * SetInteractable extension, and is skipped when there is no GameObject.
 */
using UnityEngine;
using elbeRo.Extensions;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Set Interactable")]
	public class SetInteractable: AbstractGameObjectAction
	{
		/// <summary>
		/// Hidden from Unity's default inspector.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private bool interactable;

		override public void OnStateEnter()
		{
			base.OnStateEnter();
			
			if(GameObject)
			{
				this.GameObject.SetInteractable(interactable);
			}
		}
	}
}
