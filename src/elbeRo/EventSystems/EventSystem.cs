using System;
using System.Collections.Generic;
using elbeRo.EventSystems.Events;
using elbeRo.Pooling;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.EventSystems
{
    /// <summary>
    /// Delivers events to the listeners registered for their exact type. Events come from the
    /// object pool and go back to it once every listener has had them.
    /// </summary>
    public class EventSystem : AbstractSingleton<EventSystem>
    {
        public delegate void EventDelegate<T>(T e) where T : IEvent;

        private readonly Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

        public void AddListener<T>(EventDelegate<T> listener) where T : IEvent
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(typeof(T), out list))
            {
                list = new List<Delegate>();
                listeners.Add(typeof(T), list);
            }
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public void RemoveListener<T>(EventDelegate<T> listener) where T : IEvent
        {
            List<Delegate> list;
            if (listeners.TryGetValue(typeof(T), out list))
            {
                list.Remove(listener);
            }
        }

        /// <summary>
        /// Calls every listener of the event's type, in the order they were added, then returns
        /// the event to its pool. A listener that throws is logged and the others still run.
        /// </summary>
        public void SendEvent(IEvent e)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(e.GetType(), out list))
            {
                foreach (Delegate listener in list.ToArray())
                {
                    try
                    {
                        listener.DynamicInvoke(e);
                    }
                    catch (System.Reflection.TargetInvocationException ex)
                    {
                        Debug.LogException(ex.InnerException ?? ex);
                    }
                }
            }
            ObjectPoolManager.ReturnObject(e);
        }
    }

    public static class EventSystemExtensions
    {
        /// <summary>
        /// Takes an event of type T from the pool, lets the initializer fill it and sends it.
        /// </summary>
        public static void SendEvent<T>(this EventSystem eventSystem, Action<T> initializer) where T : IEvent, IPoolObject, new()
        {
            eventSystem.SendEvent(ObjectPoolManager.CreateObject(initializer));
        }
    }
}
