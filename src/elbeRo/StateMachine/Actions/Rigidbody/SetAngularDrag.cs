using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// The angular drag of the object.
	/// </summary>
	/// <seealso cref="http://docs.unity3d.com/ScriptReference/Rigidbody-angularDrag.html">


	[HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-angularDrag.html")]
    [AddComponentMenu("Rigidbody/Rigidbody: Sets Angular Drag")]
	public sealed class SetAngularDrag : AbstractRigidbodyAction
	{
		/// <summary>
		/// Take the angular drag that you want the rigidbody to have, attention 
        /// a negative value creates strange results.
		/// </summary>
		[SerializeField]
		private FloatParameter angularDrag;

        /// <summary>
        /// Called by the <see cref="StateMachine"/> when a state is entered.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Written once on entry and not restored when the state exits, so the new drag stays
            // on the body afterwards. Later changes to the parameter during the state are not
            // applied.
            if(this.Rigidbody)
                this.Rigidbody.angularDrag = angularDrag;
        }
    }
}
