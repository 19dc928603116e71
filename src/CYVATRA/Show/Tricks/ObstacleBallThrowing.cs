/*
 * Obstacle variant whose dissolve override repeats the base steps: wait the delay, broadcast
 * OnObstacleFading and OnRemove, then clear the coroutine.
 */
namespace CYVATRA.Show.Tricks
{
	using System.Collections;
	using UnityEngine;

	[AddComponentMenu("CYVATRA/Show/ObstacleBallThrowing")]
	public sealed class ObstacleBallThrowing : Obstacle
	{
		protected override IEnumerator WaitAndDissolve(float delay)
		{
			yield return new WaitForSeconds(delay);
			this.gameObject.BroadcastMessage("OnObstacleFading", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("OnRemove", true, SendMessageOptions.DontRequireReceiver);
			this.dissolveCoroutine = null;
		}
	}
}
