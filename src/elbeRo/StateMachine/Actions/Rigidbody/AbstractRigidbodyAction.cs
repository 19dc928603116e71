using UnityEngine;
using elbeRo.StateMachine.Actions.GameObject;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
	/// <summary>
	/// Abstract Rigidbody action.
	/// </summary>
	public abstract class AbstractRigidbodyAction : AbstractGameObjectAction
	{
		/// <summary>
		/// Rigidbody attached to the game object.
		/// </summary>
		private UnityEngine.Rigidbody cachedRigidbody;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="elbeRo.StateMachine.Actions.Rigidbody.AbstractRigidbodyAction"/> class.
		/// </summary>
		protected AbstractRigidbodyAction()
        {

        }

		/// <summary>
		/// Gets the attached Rigidbody.
		/// </summary>
		protected UnityEngine.Rigidbody Rigidbody
		{
			get
			{
				// The lookup repeats only while nothing is cached. An object without a Rigidbody
				// therefore calls GetComponent on every access. A destroyed Rigidbody compares
				// equal to null in Unity, so it is looked up again.
				if (this.cachedRigidbody == null && this.GameObject != null)
				{
					// Once found, the component stays cached even if GameObject later points to
					// another object.
					this.cachedRigidbody = this.GameObject.GetComponent<UnityEngine.Rigidbody>();
				}

				// This is null when GameObject is null or carries no Rigidbody, so callers must
				// check it before use.
				return this.cachedRigidbody;
			}
		}
	}
}
