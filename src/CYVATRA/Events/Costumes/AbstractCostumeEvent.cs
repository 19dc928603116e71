/*
 * Base for pooled events that carry a CostumeItem; the reference is cleared before the base reset,
 * so a pooled instance holds no costume.
 */
namespace CYVATRA.Events.Costumes
{
    using CYVATRA.Game.Costumes;

    public abstract class AbstractCostumeEvent : GameEvent
    {
        protected AbstractCostumeEvent()
        {
        }

        public CostumeItem Costume { get; set; }

        public override void OnReturnedToPool()
        {
            this.Costume = null;
            base.OnReturnedToPool();
        }
    }
}
