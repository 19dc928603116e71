/*
 * Pooled event carrying a coin amount; the pool reset sets it to -1, while a new instance starts
 * at 0.
 */
namespace CYVATRA.Events
{
    public sealed class WatchedVideoEvent : GameEvent
    {
        public WatchedVideoEvent()
        {
        }

        public int Coins { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            this.Coins = -1;
        }
    }
}
