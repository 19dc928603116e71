using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The position of the body's center of mass in world space.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-position.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-position.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Position")]
	public sealed class GetPosition : AbstractRigidbodyAction
	{
		/// <summary>
		/// Getting the position.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter position;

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
                position.Value = this.Rigidbody.position;
        }

        /// <summary>
        /// Called by the <see cref="StateMachine"/> every frame during update.
        /// </summary>
        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // Runs per rendered frame, not per physics step. Consecutive frames can report the
            // same position when no step ran between them. With no body the parameter keeps its
            // last value.
            if(everyFrame && this.Rigidbody)
                position.Value = this.Rigidbody.position;
        }
    }
}
