/*
 * Writes a message to the Unity console at the chosen log type on state enter and, with
 * everyFrame, on each update; LogMessage chooses between the plain call and the format call.
 */
using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Debugging
{
	[AddComponentMenu("Debug/Debug: Log")]
	public sealed class Log : SerializedAction, IStateMachineAction
	{
		#region Variables

		/// <summary>
		/// Only Error, Warning and Log are handled; other LogType values such as Assert or
		/// Exception print nothing.
		/// </summary>
		[SerializeField] private LogType logType;
		[SerializeField] private string message;
		[SerializeField] private AbstractParameter[] objects;
		[SerializeField, Parameter(Optional=ParameterAttribute.OptionalType.Optional)] private ObjectParameter context;
		[SerializeField] private bool everyFrame = false;

		#endregion Variables

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			LogMessage();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if(everyFrame) {
				LogMessage();
			}
		}

		#endregion Public Methods

		#region Private Methods

		private void LogMessage()
		{
			switch(logType) {
				case LogType.Error:
					// When objects has entries, the message is a format string, so {0} is replaced
					// by the first entry; with an empty array it is logged as is and braces stay
					// literal.
					if(objects.Length > 0) {
						Debug.LogErrorFormat(context, message, objects);
					}
					else {
						Debug.LogError(message, context.Value as UnityEngine.Object);
					}
					break;
				case LogType.Warning:
					if(objects.Length > 0) {
						Debug.LogWarningFormat(context, message, objects);
					}
					else {
						Debug.LogWarning(message, context.Value as UnityEngine.Object);
					}
					break;
				case LogType.Log:
					if(objects.Length > 0) {
						Debug.LogFormat(context, message, objects);
					}
					else {
						Debug.Log(message, context.Value as UnityEngine.Object);
					}
					break;
			}
		}

		#endregion Private Methods
	}
}
