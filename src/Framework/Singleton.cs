using UnityEngine;

namespace Framework
{
    /// <summary>
    /// One instance, made from the prefab in Resources named after the type on first use and kept
    /// across scenes.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static bool IsValid
        {
            get { return _instance != null; }
        }

        protected static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Awake sets the instance while Instantiate runs.
                    Instantiate(Resources.Load<GameObject>(typeof(T).Name));
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }
}
