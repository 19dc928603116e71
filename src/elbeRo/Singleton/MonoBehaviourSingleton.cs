using elbeRo.General;
using UnityEngine;

namespace elbeRo.Singleton
{
    /// <summary>
    /// A component that exists once. Instance finds it in the loaded scenes; the first one to
    /// wake up keeps the place and a later one removes its game object again. Unless
    /// DoNotDestroyOnLoad says otherwise, the instance survives scene loads.
    /// </summary>
    public abstract class MonoBehaviourSingleton<T> : CachedMonoBehaviour, ISingleton where T : MonoBehaviour, ISingleton
    {
        protected static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null && !IsApplicationShuttingDown)
                {
                    s_instance = FindObjectOfType<T>();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Whether the instance is kept when another scene is loaded.
        /// </summary>
        protected virtual bool DoNotDestroyOnLoad
        {
            get { return true; }
        }

        /// <summary>
        /// Whether this object may take the place of an instance that is still alive.
        /// </summary>
        protected virtual bool ReplacesExistingInstance
        {
            get { return false; }
        }

        protected override void Awake()
        {
            base.Awake();

            if (s_instance != null && s_instance != this && !ReplacesExistingInstance)
            {
                Destroy(cachedGameObject);
                return;
            }

            s_instance = this as T;
            OnInitialized();
            if (DoNotDestroyOnLoad)
            {
                DontDestroyOnLoad(cachedTransform.root.gameObject);
            }
            OnAwake();
        }

        private void Start()
        {
            if (s_instance == this)
            {
                OnStart();
            }
        }

        /// <summary>
        /// Called once this object has become the instance, before OnAwake.
        /// </summary>
        protected virtual void OnInitialized()
        {
        }

        /// <summary>
        /// Awake of the instance; a duplicate that removes itself never gets it.
        /// </summary>
        protected virtual void OnAwake()
        {
        }

        /// <summary>
        /// Start of the instance.
        /// </summary>
        protected virtual void OnStart()
        {
        }

        protected virtual void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
    }
}
