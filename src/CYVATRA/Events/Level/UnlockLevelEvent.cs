/*
 * Level event adding nothing to the inherited level, UpdateGrid flag and their reset.
 */
namespace CYVATRA.Events.Level
{
    using CYVATRA.Level;

    public sealed class UnlockLevelEvent<T> : AbstractLevelEvent<T> where T : ILevel
    {
        public UnlockLevelEvent()
        {
        }
    }
}
