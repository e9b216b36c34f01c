/*
 * Gives each MonoBehaviour type T one lazily found or created instance. Instance caches the first
 * object of type T found in the scene. If none exists, it instantiates the prefab named by a
 * SingletonPrefab attribute from Resources, or else adds T to a new GameObject. Static fields are
 * separate for every closed generic type, so each T has its own cache and lock.
 */
using System;
using UnityEngine;
using System.Linq;

namespace MVP
{
    public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;
        static object _lock = new object();

        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = (T)FindObjectOfType(typeof(T));

                        // When duplicates are present, the error is logged and the object
                        // FindObjectOfType returned is kept and used.
                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            Debug.LogError("[Scene Singleton] Something went really wrong " +
                                " - there should never be more than 1 singleton!" +
                                " Reopenning the scene might fix it.");
                            return _instance;
                        }

                        // Reached only when the scene had no T.
                        if (_instance == null)
                        {
                            var attrs = typeof(T).GetCustomAttributes(typeof(SingletonPrefab), false).Cast<SingletonPrefab>();
                            if (attrs.Any())
                            {
                                var path = attrs.First().Path;
                                // A prefab path that fails to load falls through to creating a
                                // bare GameObject below.
                                var prefab = Resources.Load(path) as GameObject;
                                if (prefab != null)
                                {
                                    var singleton = GameObject.Instantiate(prefab) as GameObject;
                                    _instance = singleton.GetComponent<T>();
                                    // The prefab must carry T on its root object, since
                                    // GetComponent does not search children.
                                    if (_instance == null)
                                        throw new InvalidProgramException("component missing on prefab : " + path);

                                    singleton.name = "(singleton) " + typeof(T).ToString();
                                    Debug.Log("[Singleton] An instance of " + typeof(T) +
                                        " is needed in the scene, so '" + singleton +
                                        "' was created with DontDestroyOnLoad. from prefab");
                                    return _instance;

                                }
                            }

                            var singletonObject = new GameObject();
                            _instance = singletonObject.AddComponent<T>();
                            singletonObject.name = "(scene singleton) " + typeof(T).ToString();

                            Debug.Log("[Scene Singleton] An instance of " + typeof(T) +
                                " is needed in the scene, so '" + singletonObject +
                                "' was created with DontDestroyOnLoad.");
                        }
                        else
                        {
                            Debug.Log("[Scene Singleton] Using instance already created: " +
                                _instance.gameObject.name);
                        }
                    }

                    return _instance;
                }
            }
        }
        public static void Uninstantiate()
        {
            // Because this goes through Instance, calling it when no instance exists first finds
            // or creates one, then destroys it.
            var singleton = Instance;
            GameObject.Destroy(singleton.gameObject);
            // Clearing the cache makes the next Instance call search or create again.
            _instance = null;
        }
    }
}
