/*
 * Stores the value of the GetWorldCenter extension for the target GameObject in result on state
 * enter and, with everyFrame, again on each update.
 */
using System;
using UnityEngine;
using elbeRo.Extensions;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Get World Center")]
	public sealed class GetWorldCenter : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)] private Vector3Parameter result;
		[SerializeField] private bool everyFrame = false;

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// Without a target, the extension is not called and result keeps its last value.
			if(GameObject) {
				result.Value = GameObject.GetWorldCenter();
			}
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if(everyFrame && GameObject) {
				result.Value = GameObject.GetWorldCenter();
			}
		}

		#endregion
	}
}
