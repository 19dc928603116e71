/*
 * On state enter, finds a component of the selected type on the target or its children and stores
 * it in result; includeInactive lets inactive children match.
 */
using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Get Component In Children")]
	public sealed class GetComponentInChildren : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField, Attributes.TypeSelection(typeof(UnityEngine.Component))] private string type;
		[SerializeField] private bool includeInactive;
		[SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)] private ObjectParameter result;

		#endregion

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			if(GameObject) {
				// The type name is resolved only in the UnityEngine assembly; a name that does not
				// resolve there leaves result unchanged.
				Type componentType = Type.GetType(type + ", UnityEngine");
				if(componentType != null) {
					result.Value = GameObject.GetComponentInChildren(componentType, includeInactive);
				}
			}
		}

		#endregion Public Methods
	}
}
