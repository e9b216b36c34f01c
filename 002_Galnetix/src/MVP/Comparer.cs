using System;
using System.Collections.Generic;

namespace MVP
{
    /// <summary>
    /// Equality by a given predicate, for Distinct and the like. Every item hashes alike, so a
    /// hashed collection asks the predicate for each pair it compares.
    /// </summary>
    public class Comparer<T> : IEqualityComparer<T>
    {
        readonly Func<T, T, bool> _equals;

        public Comparer(Func<T, T, bool> equals)
        {
            _equals = equals;
        }

        public bool Equals(T x, T y)
        {
            return _equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return 0;
        }
    }
}
