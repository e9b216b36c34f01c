using UnityEngine;
using UniRx;
using UniLinq;

namespace MVP
{
	public class MonoBehaviourLayoutManager : Singleton<MonoBehaviourLayoutManager>
	{
		/// <summary>
		/// Instantiates from a prefab indicated by path.
		/// it searches a script with a component by T and returns it.
		/// </summary>
		public System.IObservable<MonoBehaviour> InstantiateAsync(System.Type type, string prefabPath)
		{
			// Without a path, the prefab is looked up by the type's name in Resources.
			prefabPath = prefabPath ?? type.Name;
			
			// Runs on the iteration scheduler so Unity load and instantiate calls stay on the
			// calling thread.
			return Observable.Start (() => {
				var prefab = Resources.Load (prefabPath);
				var instance = Object.Instantiate (prefab) as GameObject;
				// Matches the exact type only; a subclass component on the prefab does not count.
				var behaviours = instance.GetComponents<MonoBehaviour>().Where(behaviour => behaviour.GetType() == type);
				if (behaviours.Any ())
{
					return behaviours.First ();
				} else
				{
					throw new System.InvalidProgramException("Unable to find MonoBehaviour on the prefab");
				}
			}, Scheduler.DefaultSchedulers.Iteration);
		}

		/// <summary>
		/// Instantiates from a prefab indicated by path.
		/// it searches a script with a component by T and returns it.
		/// </summary>
		public System.IObservable<TBehaviour> InstantiateAsync<TBehaviour>(string prefabPath) where TBehaviour : MonoBehaviour
		{
			return InstantiateAsync (typeof(TBehaviour), prefabPath).Select (behaviour => ((TBehaviour)behaviour));
		}

		public void Destroy(MonoBehaviour instance)
		{
			Object.Destroy (instance.gameObject);
		}
	}
}
