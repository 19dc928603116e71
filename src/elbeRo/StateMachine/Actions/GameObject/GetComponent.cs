/*
 * On state enter, stores in result the component of the type named by the type string on the
 * target GameObject, using GetComponent's string overload; the result is null if the target has
 * none.
 */
using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Get Component")]
	public sealed class GetComponent : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField, Attributes.TypeSelection(typeof(UnityEngine.Component))] private string type;
		[SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)] private ObjectParameter result;

		#endregion

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			if(GameObject) {
				result.Value = GameObject.GetComponent(type);
			}
		}

		#endregion Public Methods
	}
}
