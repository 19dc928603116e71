/*
 * Base for pooled world events carrying a world of type TWorld, set back to its default value on
 * return to the pool.
 */
namespace CYVATRA.Events.World
{
    using CYVATRA.World;

    public abstract class AbstractWorldEvent<TWorld> : GameEvent where TWorld : IWorld
    {
        protected AbstractWorldEvent()
        {
        }

        public TWorld World { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            this.World = default(TWorld);
        }
    }
}
