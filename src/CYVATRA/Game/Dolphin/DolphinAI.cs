/*
 * Gives an agent component a method for steering towards a position and rotation.
 */
namespace CYVATRA.Game.Dolphin
{
	using elbeRo.General;

	using UnityEngine;

	public sealed class DolphinAI : AgentComponent
	{
		public void SwimTowards(Vector3 position, Quaternion rotation)
		{
		}
	}
}
