/*
 * World event adding nothing to the inherited world and its reset.
 */
namespace CYVATRA.Events.World
{
    using CYVATRA.World;

    public sealed class WorldBoughtEvent<TWorld> : AbstractWorldEvent<TWorld> where TWorld : IWorld
    {
        public WorldBoughtEvent()
        {
        }
    }
}
