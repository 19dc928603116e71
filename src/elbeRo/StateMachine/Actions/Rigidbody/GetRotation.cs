using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The rotation of the rigidbody in world space.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-rotation.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-rotation.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Position")]
	public sealed class GetRotation : AbstractRigidbodyAction
	{
		/// <summary>
		/// The rotation of the rigidbody in world space.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private QuaternionParameter rotation;

		/// <summary>
		/// True to change each frame.
		/// </summary>
		[SerializeField]
		private bool everyFrame;
		
		/// <summary>
		/// Called by the <see cref="StateMachine"/> when a state is entered.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The initial read makes the parameter valid from entry even when everyFrame is off.
			if(this.Rigidbody)
                rotation.Value = this.Rigidbody.rotation;
        }

        /// <summary>
        /// Called by the <see cref="StateMachine"/> every frame during update.
        /// </summary>
        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // Runs per rendered frame, not per physics step. Consecutive frames can report the
            // same rotation when no step ran between them. With no body the parameter keeps its
            // last value.
            if(everyFrame && this.Rigidbody)
                this.rotation.Value = this.Rigidbody.rotation;
        }
    }
}
