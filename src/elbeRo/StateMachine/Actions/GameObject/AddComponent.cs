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
				// assembly or mscorlib, so FindType also searches the other loaded assemblies.
				result.Value = GameObject.AddComponent(FindType(type));
			}
		}

		#endregion Public Methods

		#region Private Methods

		private static Type FindType(string name)
		{
			Type found = Type.GetType(name);
			if(found != null) return found;
			foreach(var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				found = assembly.GetType(name);
				if(found != null) return found;
			}
			return null;
		}

		#endregion Private Methods
	}
}
