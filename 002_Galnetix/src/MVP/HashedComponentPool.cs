/*
 * Pools Unity components in stacks keyed by an integer paired with a type, and moves each pushed
 * component's game object under one inactive container that survives scene loads. Push rejects
 * null and already-stacked components, then reparents and stacks them; the Pop overloads take the
 * newest entry and fall back to a factory or to null when the stack is empty. Every keyed call,
 * including Contains and PoolCount, creates an empty stack for an unseen key. The Truncate
 * overloads empty the chosen stacks, destroy the game objects of non-null entries and return how
 * many entries they removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

namespace MVP
{
	public class HashedComponentPool : Singleton<HashedComponentPool>
	{
		/// <summary>
		/// With no equality override, two keys match by default struct equality, so both the hash
		/// and the exact type must be equal.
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

			public override string ToString()
			{
				return string.Format("[HashTypeKey] hash:{0} / {1}", hash, type.FullName);
			}
		}

		public Dictionary<HashTypeKey, Stack<Component>> _pools = new Dictionary<HashTypeKey, Stack<Component>>();
		GameObject hiddenContainer_;

		void _solveComponentContainer()
		{
			// Unity's null check is also true for a destroyed container, so a new one is made in
			// that case.
			if(hiddenContainer_ == null)
			{
				hiddenContainer_ = new GameObject("HiddenContainer (Hashed Component Pool)");
				hiddenContainer_.SetActive(false);

				UnityEngine.Object.DontDestroyOnLoad(hiddenContainer_);
			}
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

		IEnumerable<Stack<Component>> _forEachPool(Type type)
		{
			return _pools.Where((pair) => pair.Key.type == type).Select((pair) => pair.Value);
		}

		Stack<Component> _getPool<T>(int hash)
		{
			return _getPool(typeof(T), hash);
		}

		public void Push(Type type, int hash, Component poolingTarget)
		{
			var stack = _getPool(type, hash);
			if(poolingTarget == null)
			{
				throw new ArgumentNullException("poolingTarget");
			}
			// This is a linear scan of the stack, so each push takes time proportional to the
			// pool's size.
			if(Contains(type, hash, poolingTarget))
			{
				throw new ArgumentException("Component already registered on the pool");
			}

			_solveComponentContainer();
			// Passing false keeps the local position, rotation and scale rather than the world
			// ones.
			poolingTarget.gameObject.transform.SetParent(hiddenContainer_.transform, false);
			stack.Push(poolingTarget);
		}

		public void Push<T>(int hash, T poolingTarget) where T : Component
		{
			Push(typeof(T), hash, poolingTarget);
		}

		public bool Contains(Type type, int hash, Component obj)
		{
			var pool = _getPool(type, hash);
			return pool.Contains(obj);
		}

		public T Pop<T>(int hash, Func<T> generateIfNotExists) where T : Component
		{
			var pool = this._getPool<T>(hash);
			if (pool.Count == 0)
			{
				return generateIfNotExists();
			}

			// The cast yields null if a component stored under typeof(T) through the non-generic
			// Push is not a T.
			return pool.Pop() as T;
		}

		public T Pop<T>(int hash) where T:Component
		{
			var stack = this._getPool<T>(hash);
			if (stack.Count == 0)
			{
				return null;
			}

			return stack.Pop() as T;
		}

		public Component Pop(Type type, int hash)
		{
			var stack = _getPool(type, hash);
			if(stack.Count == 0)
			{
				return null;
			}
			return stack.Pop();
		}

		public int PoolCount(Type type, int hash)
		{
			var stack = _getPool(type, hash);
			return stack.Count;
		}

		public int Truncate(Type type, int hash)
		{
			var stack = _getPool(type, hash);
			// The count is taken before popping, so null or destroyed entries still count as
			// removed.
			var count = stack.Count;
			while(stack.Count > 0)
			{
				var obj = stack.Pop();
				if(obj != null)
				{
					GameObject.Destroy(obj.gameObject);
				}
			}
			return count;
		}

		public int Truncate(Type type)
		{
			var result = 0;
			foreach(var stack in _forEachPool(type))
			{
				result += stack.Count;
				while(stack.Count > 0)
				{
					var obj = stack.Pop();
					if(obj != null)
					{
						GameObject.Destroy(obj.gameObject);
					}
				}
			}
			return result;
		}

		public int Truncate()
		{
			var result = 0;
			foreach(var pair in HashedComponentPool.Instance._pools)
			{
				var stack = pair.Value;
				while(stack.Count > 0)
				{
					result++;
					var obj = stack.Pop();
					if(obj != null)
					{
						GameObject.Destroy(obj.gameObject);
					}
				}
			}
			return result;
		}
	}
}
