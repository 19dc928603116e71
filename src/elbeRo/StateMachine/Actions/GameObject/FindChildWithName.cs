/*
 * On state enter, stores in result the child of the target that the FindChildWithName extension
 * finds by name.
 */
using System;
using UnityEngine;
using elbeRo.Extensions;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Find Child With Name")]
	public sealed class FindChildWithName : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField] private StringParameter childName;
		[SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)] private GameObjectParameter result;

		#endregion

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			if(GameObject) {
				// Matching ignores case under the current culture, so Weapon and weapon count as
				// the same name.
				result.Value = GameObject.FindChildWithName(childName, StringComparison.CurrentCultureIgnoreCase);
			}
		}

		#endregion Public Methods
	}
}
