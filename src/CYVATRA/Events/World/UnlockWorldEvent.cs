/*
 * World event that also carries an IsPending flag; its pool reset clears the world and sets the
 * flag to false.
 */
namespace CYVATRA.Events.World
{
    using CYVATRA.World;

    public sealed class UnlockWorldEvent<TWorld> : AbstractWorldEvent<TWorld> where TWorld : IWorld
    {
        public UnlockWorldEvent()
        {
        }

        public bool IsPending { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            this.World = default(TWorld);
            this.IsPending = false;
        }
    }
}
