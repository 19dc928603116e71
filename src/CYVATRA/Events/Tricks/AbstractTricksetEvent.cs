/*
 * Pooled event carrying a Trickset, cleared on return to the pool; unlike the other bases it is
 * not abstract and can be created itself.
 */
namespace CYVATRA.Events.Tricks
{
    public class AbstractTricksetEvent : GameEvent
    {
        public AbstractTricksetEvent()
        {
        }

        public Trickset Trickset { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            this.Trickset = null;
        }
    }
}
