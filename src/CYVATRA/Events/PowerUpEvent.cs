/*
 * Base for pooled events carrying a PowerUpBase; the reference is cleared before the base reset on
 * return to the pool.
 */
namespace CYVATRA.Events
{
    using CYVATRA.PowerUp;

    public abstract class PowerUpEvent : GameEvent
    {
        protected PowerUpEvent()
        {
        }

        public CYVATRA.PowerUp.PowerUpBase PowerUp { get; set; }

        public override void OnReturnedToPool()
        {
            this.PowerUp = null;
            base.OnReturnedToPool();
        }
    }
}
