/*
 * Collects the current contact points of a 2D collider found on a GameObject parameter and stores
 * them, trimmed to the actual count, in an instance parameter. The collider is looked up once on
 * state entry and cached. With everyFrame set, later updates reuse that cached collider to refresh
 * the contacts. Each run allocates a fresh buffer and then shrinks it, so the stored array never
 * holds unused slots.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	[AddComponentMenu("Physics2D/Physics2D: Get Contacts")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.GetContacts.html")]
	public sealed class GetContacts : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private GameObjectParameter collider;
		[SerializeField]
		private bool everyFrame;
		[Tooltip("The result is an array of ContactPoints")]
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private InstanceParameter contacts;

		/// <summary>
		/// Set in OnStateEnter before the first query, which GetContactPoints relies on. If the
		/// GameObject parameter changes while the state is active, the earlier collider is still
		/// used.
		/// </summary>
		private Collider2D cachedCollider;

		#endregion
		#region SerializedAction

		/// <summary>
		/// Called when entering the new state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			cachedCollider = collider.Value.GetComponent<Collider2D>();
			GetContactPoints();
		}
		/// <summary>
		/// Called on each update if the state is active.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
			{
				GetContactPoints();
			}
		}

		#endregion

		#region Logic

		/// <summary>
		/// Obtaint the contact points needed.
		/// </summary>
		private void GetContactPoints()
		{
			// Physics2D.GetContacts fills at most the buffer's length, so no more than 64 contacts
			// are reported per run.
			ContactPoint2D[] contactsInfo = new ContactPoint2D[64];
			int count = UnityEngine.Physics2D.GetContacts(cachedCollider, contactsInfo);
			// Example: with 3 contacts, count is 3 and the 64-slot array shrinks to 3 elements;
			// with no contacts it becomes an empty array.
			System.Array.Resize(ref contactsInfo, count);
			contacts.Value = contactsInfo;
		}
		#endregion
	}
}
