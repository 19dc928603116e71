using System;
using UnityEngine;

namespace elbeRo.General
{
    /// <summary>
    /// MonoBehaviour that caches its transform and game object, and tells everyone once the
    /// application has started to shut down.
    /// </summary>
    public class CachedMonoBehaviour : MonoBehaviour
    {
        [NonSerialized]
        private Transform m_cachedTransform;

        [NonSerialized]
        private GameObject m_cachedGameObject;

        /// <summary>
        /// True from the first OnApplicationQuit on; singletons and pools check it so that
        /// nothing is created while the game is tearing down.
        /// </summary>
        public static bool IsApplicationShuttingDown { get; private set; }

        public Transform cachedTransform
        {
            get
            {
                if (m_cachedTransform == null)
                {
                    m_cachedTransform = transform;
                }
                return m_cachedTransform;
            }
        }

        public GameObject cachedGameObject
        {
            get
            {
                if (m_cachedGameObject == null)
                {
                    m_cachedGameObject = gameObject;
                }
                return m_cachedGameObject;
            }
        }

        protected virtual void Awake()
        {
            m_cachedTransform = transform;
            m_cachedGameObject = gameObject;
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnApplicationQuit()
        {
            IsApplicationShuttingDown = true;
        }
    }
}
