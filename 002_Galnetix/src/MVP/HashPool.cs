using System;
using System.Collections.Generic;

namespace MVP
{
	/// <summary>
	/// Keeps released objects for reuse, one stack per hash.
	/// </summary>
	public class HashPool<T> where T : class
	{
		readonly Dictionary<int, Stack<T>> _pools = new Dictionary<int, Stack<T>>();

		Stack<T> _getPool(int hash)
		{
			Stack<T> pool;
			if (!_pools.TryGetValue(hash, out pool))
			{
				pool = new Stack<T>();
				_pools[hash] = pool;
			}
			return pool;
		}

		public void Push(int hash, T obj)
		{
			_getPool(hash).Push(obj);
		}

		/// <summary>
		/// Takes the last object pushed under the hash, or makes a new one when none is left.
		/// </summary>
		public T Pop(int hash, Func<T> generateIfNotExists)
		{
			var pool = _getPool(hash);
			return pool.Count > 0 ? pool.Pop() : generateIfNotExists();
		}
	}
}
