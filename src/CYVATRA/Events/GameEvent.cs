/*
 * Base that makes a game event both sendable and poolable; its OnReturnedToPool is empty, and
 * subclasses override it to reset their own fields.
 */
namespace CYVATRA.Events
{
    using elbeRo.EventSystems.Events;
    using elbeRo.Pooling;

    public class GameEvent : IEvent, IPoolObject
    {
        public GameEvent()
        {
        }

        public virtual void OnReturnedToPool()
        {
        }
    }
}
