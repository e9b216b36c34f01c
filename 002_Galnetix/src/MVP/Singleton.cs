/*
 * Holds one T built by the static field initializer. The explicit static constructor defers that
 * build to the closed type's first use.
 */
using UnityEngine;


namespace MVP
{
    // Plain Singleton(Thread-Safe).
    public abstract class Singleton<T> where T : class, new()
    {
        static T _instance = new T();

        protected Singleton()
        {
        }

        static Singleton()
        {

        }

        public static T Instance
        {
            get
            {
                return _instance;
            }
        }

    }
}
