/*
 * Keeps given-back instances of T on a stack and hands them out before constructing new ones; Free
 * resets each item with OnReturnedToPool after pushing it.
 */
using System.Collections;
using System.Collections.Generic;

namespace elbeRo.Pooling
{
    public class ObjectPool<T> : IObjectPool
        where T : IPoolObject, new()
    {
        private Stack<T> freeInstances = new Stack<T>();

        public T Get()
        {
            if (freeInstances.Count > 0)
            {
                return freeInstances.Pop();
            }

            return new T();
        }

        public void Free(object obj)
        {
            var item = (T)obj;
            freeInstances.Push(item);
            item.OnReturnedToPool();
        }
    }
}
