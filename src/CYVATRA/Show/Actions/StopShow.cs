using UnityEngine;

namespace CYVATRA.Show.Actions
{
	/// <summary>
	/// Ends the show the regular way, so that its level controller is disposed
	/// (ShowRuntimeManager.OnShowStopped).
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Stop Show")]
	public sealed class StopShow : AbstractShowAction
	{
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			ShowRuntimeManager.StopShow(Runtime, true);
		}
	}
}
