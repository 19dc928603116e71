/*
 * Level event that also carries an audience count, reset to 0 after the base reset on return to
 * the pool.
 */
namespace CYVATRA.Events.Level
{
    using CYVATRA.Level;

    public sealed class FinishLevelEvent<T> : AbstractLevelEvent<T> where T : ILevel
    {
        public FinishLevelEvent()
        {
        }

        public int Audience { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            this.Audience = 0;
        }
    }
}
