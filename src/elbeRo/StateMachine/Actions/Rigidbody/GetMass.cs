using System;

using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The mass of the rigidbody.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-mass.html"/>

	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-mass.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Get Mass")]
	public sealed class GetMass : AbstractRigidbodyAction
	{	
		/// <summary>
		/// The mass of the rigidbody.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter mass;
		
		/// <summary>
		/// Called by the <see cref="StateMachine"/> when a state is entered.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// Read once on entry, so a mass changed later in the state is not seen. With no body
			// the parameter keeps its previous value.
			if(this.Rigidbody)
                mass.Value = this.Rigidbody.mass;
        }
    }
}
