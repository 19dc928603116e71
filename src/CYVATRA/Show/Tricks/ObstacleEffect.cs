/*
 * Base for obstacle child effects that receive the OnRemove and OnCreate broadcast messages; both
 * do nothing here.
 */
namespace CYVATRA.Show.Tricks
{
	using elbeRo.General;
	using UnityEngine;

	public class ObstacleEffect : CachedMonoBehaviour
	{
		protected virtual void OnRemove(bool tween)
		{
		}

		protected virtual void OnCreate(bool tween)
		{

		}
	}
}
