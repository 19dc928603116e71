/*
 * Copies the target's world-space position into the result parameter on state enter and, with
 * everyFrame, on each update, so the value keeps tracking movement.
 */
using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Get Position")]
	public sealed class GetPosition : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)] private Vector3Parameter result;
		[SerializeField] private bool everyFrame = false;

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// A missing target leaves result with its previous value.
			if(GameObject) {
				result.Value = GameObject.transform.position;
			}
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();
			if(everyFrame && GameObject) {
				result.Value = GameObject.transform.position;
			}
		}

		#endregion
	}
}
