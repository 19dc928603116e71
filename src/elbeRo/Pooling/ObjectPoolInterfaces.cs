using UnityEngine;

namespace elbeRo.Pooling
{
    /// <summary>
    /// Manages a pool of objects. 
    /// </summary>
    public interface IObjectPool
    {
        /// <summary>
        /// Will free the object and reintegrate it into the pool so it can be reused.
        /// </summary>
        void Free(object obj);
    }

    /// <summary>
    /// Defines the interface of an object pool component.
    /// </summary>
    public interface IPoolObject
    {
        /// <summary>
        /// Automatically called when this object will be reintegrated to the object pool. This
        /// method is required to reset any internal value that this object holds.
        /// </summary>
        void OnReturnedToPool();
    }
}
