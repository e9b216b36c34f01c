/*
 * Pools components per pair of integer and type for a scene, and moves pushed objects under an
 * inactive container that Awake creates without marking it to survive scene loads. Unlike
 * HashedComponentPool, Push does no null or duplicate check, so the same component can be stacked
 * twice. Pop falls back to a factory when the stack is empty, while the ObservePop overloads emit
 * null instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace MVP
{
	using UnityObject = UnityEngine.Object;

	public class SceneHashedComponentPool : SceneSingleton<SceneHashedComponentPool>
	{
		/// <summary>
		/// Keys match by default struct equality on both fields, so hash 3 under two different
		/// types gives two separate pools.
		/// </summary>
		public struct HashTypeKey
		{
			public int hash;
			public Type type;

			public HashTypeKey(int hash, Type type)
			{
				this.hash = hash;
				this.type = type;
			}
		}

		public Dictionary<HashTypeKey, Stack<Component>> _pools = new Dictionary<HashTypeKey, Stack<Component>>();
		GameObject hiddenContainer_;

		public void Awake()
		{
			hiddenContainer_ = new GameObject("HiddenContainer (Scene Hashed Component Pool)");
			hiddenContainer_.SetActive(false);
		}

		Stack<Component> _getPool(Type type, int hash)
		{
			var key = new HashTypeKey(hash, type);
			Stack<Component> result;
			if (!_pools.TryGetValue(key, out result))
			{
				result = new Stack<Component>();
				_pools[key] = result;
			}
			return result;
		}

		/// <summary>
		/// Uses typeof(T), so it finds a component pushed through Push(Type, int, Component) with
		/// the same type and hash.
		/// </summary>
		Stack<Component> _getPool<T>(int hash)
		{
			return _getPool(typeof(T), hash);
		}

		public void Push(Type type, int hash, Component obj) 
		{
			var pool = _getPool(type, hash);
			obj.gameObject.transform.SetParent(hiddenContainer_.transform, false);
			pool.Push(obj);
		}

		public void Push<T>(int hash, T obj) where T : Component
		{
			Push(typeof(T), hash, obj);
		}

		public T Pop<T>(int hash, Func<T> generateIfNotExists) where T : Component
		{
			var pool = this._getPool<T>(hash);
			if (pool.Count == 0)
			{
				return generateIfNotExists();
			}

			return pool.Pop() as T;
		}

		public IObservable<T> ObservePop<T>(int hash)
			where T : Component
		{
			var pool = this._getPool<T>(hash);
			if (pool.Count == 0)
			{
				return Observable.Return(null as T, Scheduler.DefaultSchedulers.Iteration);
			}

			return Observable.Return(pool.Pop() as T, Scheduler.DefaultSchedulers.Iteration);
		}

		public IObservable<Component> ObservePop(Type type, int hash)
		{
			// As in the generic overload, the pop happens immediately and only the delivery is
			// scheduled.
			var pool = _getPool(type, hash);
			if(pool.Count == 0)
			{
				return Observable.Return(null as Component, Scheduler.DefaultSchedulers.Iteration);
			}
			return Observable.Return(pool.Pop (), Scheduler.DefaultSchedulers.Iteration);
		}
	}
}
