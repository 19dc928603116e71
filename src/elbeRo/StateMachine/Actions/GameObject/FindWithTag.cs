/*
 * On state enter, stores in result an active GameObject with the chosen tag through
 * GameObject.FindWithTag, or null if none exists; it needs no target object, so it derives
 * directly from SerializedAction.
 */
using System;
using UnityEngine;
using elbeRo.Attributes;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Find With Tag")]
	public sealed class FindWithTag : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField, Tag] private string tag;
		[SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)] private GameObjectParameter result;

		#endregion

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			result.Value = UnityEngine.GameObject.FindWithTag(tag);
		}

		#endregion Public Methods
	}
}
