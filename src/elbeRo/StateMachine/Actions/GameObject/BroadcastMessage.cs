/*
 * On state enter, sends a named message to the target GameObject and all of its children through
 * Unity's BroadcastMessage, with one argument chosen by parameterType. Only the parameter field
 * that matches that type is read; the others are ignored.
 */
using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject
{
	[AddComponentMenu("GameObject/Broadcast Message")]
	public sealed class BroadcastMessage : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField] private StringParameter message;
		
		/// <summary>
		/// Selects which of the typed parameter fields below supplies the message argument; a value
		/// that matches no case sends nothing.
		/// </summary>
		[SerializeField] private ParameterType parameterType;
		[SerializeField] private FloatParameter floatParameter;
		[SerializeField] private IntParameter intParameter;
		[SerializeField] private StringParameter stringParameter;
		[SerializeField] private BoolParameter boolParameter;
		[SerializeField] private ObjectParameter objectParameter;
		[SerializeField] private ObjectParameter gameObjectParameter;
		[SerializeField] private InstanceParameter instanceParameter;

		#endregion

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// A missing or destroyed target fails Unity's bool conversion, so nothing is sent.
			if(GameObject) {
				switch(parameterType) {
					case ParameterType.Float:
						// DontRequireReceiver means no error is logged when no component on the
						// object or its children has a method with this name.
						GameObject.BroadcastMessage(message, floatParameter.Value, SendMessageOptions.DontRequireReceiver);
						break;
					case ParameterType.Int:
						GameObject.BroadcastMessage(message, intParameter.Value, SendMessageOptions.DontRequireReceiver);
						break;
					case ParameterType.String:
						GameObject.BroadcastMessage(message, stringParameter.Value, SendMessageOptions.DontRequireReceiver);
						break;
					case ParameterType.Bool:
						GameObject.BroadcastMessage(message, boolParameter.Value, SendMessageOptions.DontRequireReceiver);
						break;
					case ParameterType.Object:
						GameObject.BroadcastMessage(message, objectParameter.Value, SendMessageOptions.DontRequireReceiver);
						break;
					case ParameterType.GameObject:
						GameObject.BroadcastMessage(message, gameObjectParameter.Value, SendMessageOptions.DontRequireReceiver);
						break;
					case ParameterType.Instance:
						GameObject.BroadcastMessage(message, instanceParameter.Value, SendMessageOptions.DontRequireReceiver);
						break;
				}
			}
		}

		#endregion Public Methods
	}
}
