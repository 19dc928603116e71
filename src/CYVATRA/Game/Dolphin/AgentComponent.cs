/*
 * Finds the IPlayerAgent on this object or a parent on first access and caches it. While none is
 * found, each access searches again.
 */
namespace CYVATRA.Game.Dolphin
{
	using elbeRo.General;

	public class AgentComponent : CachedMonoBehaviour
	{
		private IPlayerAgent cachedAgent;

		public IPlayerAgent Agent
		{
			get
			{
				if (cachedAgent == null)
				{
					cachedAgent = gameObject.GetComponentInParent<IPlayerAgent>();
				}
				return cachedAgent;
			}
		}
	}
}
