/*
 * Level event that also carries whether the level succeeded; the flag resets to false after the
 * base reset.
 */
namespace CYVATRA.Events.Level
{
    using CYVATRA.Level;

    public sealed class LevelCompletedEvent<T> : AbstractLevelEvent<T> where T : ILevel
    {
        public LevelCompletedEvent()
        {
        }

        public bool Succeeded { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            this.Succeeded = false;
        }
    }
}
