using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The mass-normalized kinetic threshold (In joules for the formula 0.5 * v * v) below which an object may go to sleep.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-sleepThreshold.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-sleepThreshold.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Sleep Threshold")]
	public sealed class GetSleepThreshold : AbstractRigidbodyAction
	{
		/// <summary>
		/// The mass-normalized kinetic threshold (In joules for the formula 0.5 * v * v) below which an object may go to sleep.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter sleepThreshold;
	    
        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Because the threshold is mass-normalized, 0.005 means the body may sleep once its
            // speed falls below 0.1 m/s (0.5 × 0.1 × 0.1 = 0.005), whatever its mass. Read once on
            // entry.
            if(this.Rigidbody)
                sleepThreshold.Value = this.Rigidbody.sleepThreshold;
        }
    }
}
