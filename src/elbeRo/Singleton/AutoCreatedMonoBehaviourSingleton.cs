using UnityEngine;

namespace elbeRo.Singleton
{
    /// <summary>
    /// A singleton that creates its own game object the first time Instance finds none.
    /// </summary>
    public abstract class AutoCreatedMonoBehaviourSingleton<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour, ISingleton
    {
        public static new T Instance
        {
            get
            {
                T instance = MonoBehaviourSingleton<T>.Instance;
                if (instance == null && !IsApplicationShuttingDown)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    s_instance = instance;
                }
                return instance;
            }
        }
    }
}
