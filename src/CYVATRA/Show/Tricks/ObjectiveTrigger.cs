using UnityEngine;

using CYVATRA.Game;

namespace CYVATRA.Show.Tricks
{
	/// <summary>
	/// A trick's trigger: the player swimming or jumping into it completes the trick's objective.
	/// </summary>
	public sealed class ObjectiveTrigger : MonoBehaviour
	{
		private void OnTriggerEnter(Collider col)
		{
			IPlayerAgent agent = col.GetComponentInParent<IPlayerAgent>();
			if (agent != null)
			{
				this.GetComponent<Objective>().SetCompleted(agent);
			}
		}
	}
}
