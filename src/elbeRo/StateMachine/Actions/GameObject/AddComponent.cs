using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/GameObject: Add Component")]
	public sealed class AddComponent : AbstractGameObjectAction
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
				// Type.GetType needs an assembly-qualified name unless the type is in the calling
				// assembly or mscorlib; otherwise it returns null.
				result.Value = GameObject.AddComponent(Type.GetType(type));
			}
		}

		#endregion Public Methods
	}
}
