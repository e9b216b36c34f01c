/*
 * Compares values by a key taken from each one, so sets and dictionaries treat values with equal
 * keys as one.
 */
using System;
using System.Collections.Generic;

public class KeyEqualityComparer<T> : IEqualityComparer<T>
{
	readonly Func<T, object> keyExtractor;

	public KeyEqualityComparer(Func<T, object> keyExtractor)
	{
		this.keyExtractor = keyExtractor;
	}

	public bool Equals(T x, T y)
	{
		return (keyExtractor(x).Equals(keyExtractor(y)));
	}

	public int GetHashCode(T obj)
	{
		return keyExtractor(obj).GetHashCode();
	}
}
