using UnityEngine;
using System.Linq;

namespace MVP
{
	/// <summary>
	/// Be aware this will not prevent a non singleton constructor
	///   such as `T myT = new T();`
	/// To prevent that, add `protected T () {}` to your singleton class.
	/// 
	/// As a note, this is made as MonoBehaviour because we need Coroutines.
	/// </summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected bool IsFirstInstantiate{
			get{ return _isFirstInstantiate; }
		}
		private static object _lock = new object();
		private static T _instance;
		private static int _instantiateCount = 0;
		private bool _isFirstInstantiate;
		
		protected virtual void Awake()
		{
			// Only the first instance of this type to wake gets true. The count is static per
			// closed generic type, so each T counts separately.
			_isFirstInstantiate = (_instantiateCount++ == 0);
			DontDestroyOnLoad(gameObject);
		}
		
		public static T Instance
		{
			get
			{
				// Once any instance is destroyed, every later lookup returns null and none is
				// created.
				if (applicationIsQuitting) {
					Debug.LogWarning("[Singleton] Instance '"+ typeof(T) +
					                 "' already destroyed on application quit." +
					                 " Won't create again - returning null.");
					return null;
				}
				
				lock(_lock)
				{
					if (_instance == null)
					{
						// Search for existing instance.
						_instance = (T)FindObjectOfType(typeof(T));
						
						// When duplicates exist, the first one found is cached and returned
						// anyway, after logging an error.
						if (FindObjectsOfType(typeof(T)).Length > 1)
						{
							Debug.LogError("[Singleton] Something went really wrong " +
								" - there should never be more than 1 singleton!" +
								" Reopening the scene might fix it.");
							return _instance;
						}
						
						if (_instance == null)
						{
							// A type marked with SingletonPrefab is built from that Resources
							// prefab. If the prefab fails to load, _instance stays null and null
							// is returned.
							var customAttrs = typeof(T).GetCustomAttributes(typeof(SingletonPrefab), false).Cast<SingletonPrefab>();

							if(customAttrs.Any())
							{
								var path = customAttrs.First().Path;
								var singletonPrefab = Resources.Load(path) as GameObject;

								if(singletonPrefab != null)
								{
									var clone = Object.Instantiate(singletonPrefab);
									_instance = clone.GetComponent<T>();

									if (_instance == null)
									{
										// A prefab without a T component is treated as a setup
										// error and throws.
										throw new System.InvalidProgramException("component missing on prefab : " + path);
									}
									
									clone.name = "(singleton) " + typeof(T).ToString();


									DontDestroyOnLoad(clone);

									Debug.Log("[Singleton] An instance of " + typeof(T) +
									          " is needed in the scene, so '" + clone +
									          "' was created with DontDestroyOnLoad. from prefab");
								}
							}
							else
							{
								//Create a new gameobject.
								GameObject singleton = new GameObject();
								_instance = singleton.AddComponent<T>();
								singleton.name = "(singleton) " + typeof(T).ToString();
								
								DontDestroyOnLoad(singleton);
								
								Debug.Log("[Singleton] An instance of " + typeof(T) +
								          " is needed in the scene, so '" + singleton +
								          "' was created with DontDestroyOnLoad.");
							}
						}
						else
						{
							Debug.Log("[Singleton] Using instance already created: " +
							          _instance.gameObject.name);
						}
					}
					
					return _instance;
				}
			}
		}
		
		
		private static bool applicationIsQuitting = false;
		/// <summary>
		/// When Unity quits, it destroys objects in a random order.
		/// In principle, a Singleton is only destroyed when application quits.
		/// If any script calls Instance after it have been destroyed, 
		///   it will create a buggy ghost object that will stay on the Editor scene
		///   even after stopping playing the Application. Really bad!
		/// So, this was made to be sure we're not creating that buggy ghost object.
		/// </summary>
		public void OnDestroy ()
		{
			// Set by any instance's destruction, not only at quit, and shared by every instance of
			// T.
			applicationIsQuitting = true;
		}
	}
}
