using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The center of mass of the rigidbody in world space (Read Only).
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-worldCenterOfMass.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-worldCenterOfMass.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get World Center Of Mass")]
	public sealed class GetWorldCenterOfMass : AbstractRigidbodyAction
	{
		/// <summary>
		/// The center of mass of the rigidbody in world space.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter worldCenterOfMass;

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

			// Unlike GetCenterOfMass, this is a world point. A local centre of (0,1,0) on an
			// unrotated, unscaled body at (5,0,0) gives (5,1,0).
			if(this.Rigidbody)
                worldCenterOfMass.Value = this.Rigidbody.worldCenterOfMass;
        }

        /// <summary>
        /// Called by the <see cref="StateMachine"/> every frame during update.
        /// </summary>
        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // Runs per rendered frame, so the value follows the body as it moves. With no body the
            // parameter keeps its last value.
            if(everyFrame && this.Rigidbody)
                worldCenterOfMass.Value = this.Rigidbody.worldCenterOfMass;
        }
    }
}
