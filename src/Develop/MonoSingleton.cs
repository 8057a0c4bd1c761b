/*
 * Gives each subclass T one shared component, reached through instance. The getter returns the
 * cached component, else the first T in the scene, else a new GameObject carrying T; Init runs
 * only in that last case.
 */
using UnityEngine;

namespace Develop
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T m_Instance;

        protected MonoSingleton()
        {

        }

        public static T instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType(typeof(T)) as T;
                    if (m_Instance == null)
                    {
                        m_Instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                        m_Instance.Init();
                    }
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// Adopts this object only when none is cached yet; OnApplicationQuit clears the cache.
        /// </summary>
        void Awake()
        {
            if (m_Instance == null)
            {
                m_Instance = this as T;
            }
        }

        public virtual void Init() { }

        void OnApplicationQuit()
        {
            m_Instance = null;
        }
    }
}
