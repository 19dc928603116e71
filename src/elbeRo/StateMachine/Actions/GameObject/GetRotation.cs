/*
 * Copies the target's world-space rotation into result on state enter and, with everyFrame, on
 * each update, so the value follows the object as it turns.
 */
using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Get Rotation")]
	public sealed class GetRotation : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)] private QuaternionParameter result;
		[SerializeField] private bool everyFrame = false;

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// When the target is missing or destroyed, result keeps whatever it held before.
			if(GameObject) {
				result.Value = GameObject.transform.rotation;
			}
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if(everyFrame && GameObject) {
				result.Value = GameObject.transform.rotation;
			}
		}

		#endregion
	}
}
