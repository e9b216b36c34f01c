/*
 * Pools objects implementing IPoolingGridObject in one stack per type for a scene, and parks
 * pushed objects under an inactive container created in Awake; Pop returns the newest pushed
 * object, or calls the factory when none is stacked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MVP
{

	public class PoolingGridGameObjectPool : SceneSingleton<PoolingGridGameObjectPool>
	{
		public Dictionary<Type, Stack<IPoolingGridObject>> _pools = new Dictionary<Type, Stack<IPoolingGridObject>>();
		GameObject hiddenContainer_;

		public void Awake()
		{
			hiddenContainer_ = new GameObject("HiddenContainer (Pooling Grid)");
			hiddenContainer_.SetActive(false);
		}

		public void Push<T>(T obj)
			where T : class, IPoolingGridObject
		{
			// The key is the generic argument, not the runtime type, so an object pushed as T is
			// found only by Pop<T>.
			var type = typeof(T);
			Stack<IPoolingGridObject> result;
			if (!_pools.TryGetValue(type, out result))
			{
				result = new Stack<IPoolingGridObject>();
				_pools[type] = result;
			}
			obj.gameObject.transform.SetParent(hiddenContainer_.transform, false);
			result.Push(obj);
		}

		public T Pop<T>(Func<T> generateIfNotExists)
			where T : class, IPoolingGridObject
		{
			var type = typeof(T);
			Stack<IPoolingGridObject> pool;
			if (!_pools.TryGetValue(type, out pool))
			{
				pool = new Stack<IPoolingGridObject>();
				_pools[type] = pool;
			}

			if (pool.Count == 0)
			{
				return generateIfNotExists();
			}

			return pool.Pop() as T;
		}
	}
}
