/*
 * Pools components in one stack per generic type for a scene, and moves pushed objects under an
 * inactive container made in Awake, so Push needs Awake to have run. Pop falls back to a factory
 * on an empty stack, while ObservePop wraps the popped component, or null, in a single-value
 * observable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace MVP
{
	using UnityObject = UnityEngine.Object;

	public class SceneComponentPool : SceneSingleton<SceneComponentPool>
	{
		public Dictionary<Type, Stack<Component>> _pools = new Dictionary<Type, Stack<Component>>();
		GameObject hiddenContainer_;

		public void Awake()
		{
			hiddenContainer_ = new GameObject("HiddenContainer (Component Pool)");
			hiddenContainer_.SetActive(false);
		}

		Stack<Component> _getPool<T>()
		{
			var type = typeof(T);
			Stack<Component> result;
			if (!_pools.TryGetValue(type, out result))
			{
				result = new Stack<Component>();
				_pools[type] = result;
			}
			return result;
		}

		public void Push<T>(T obj) where T : Component
		{
			var pool = this._getPool<T>();
			obj.gameObject.transform.SetParent(hiddenContainer_.transform, false);
			pool.Push(obj);
		}

		public T Pop<T>(Func<T> generateIfNotExists) where T : Component
		{
			var pool = this._getPool<T>();
			if (pool.Count == 0)
			{
				return generateIfNotExists();
			}

			return pool.Pop () as T;
		}

		public IObservable<T> ObservePop<T>()
			where T:Component
		{
			// The pop happens when ObservePop is called, not on subscription; only the delivery
			// goes through the iteration scheduler.
			var pool = this._getPool<T>();
			if(pool.Count == 0)
			{
				return Observable.Return(null as T, Scheduler.DefaultSchedulers.Iteration);
			}

			return Observable.Return(pool.Pop() as T, Scheduler.DefaultSchedulers.Iteration);
		}
	}
}
