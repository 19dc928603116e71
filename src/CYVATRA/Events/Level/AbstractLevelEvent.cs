/*
 * Base for pooled level events carrying a level of type T and an UpdateGrid flag. The pool reset
 * sets UpdateGrid to true, while a newly constructed instance starts with false.
 */
namespace CYVATRA.Events.Level
{
    using CYVATRA.Level;

    public abstract class AbstractLevelEvent<T> : GameEvent where T : ILevel
    {
        protected AbstractLevelEvent()
        {
        }

        public T Level { get; set; }

        public bool UpdateGrid { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            this.Level = default(T);
            this.UpdateGrid = true;
        }
    }
}
