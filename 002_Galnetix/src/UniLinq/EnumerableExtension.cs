/*
 * Copies a sequence into a HashSet using the default equality comparer, keeping each value once.
 */
using System.Collections;
using System.Collections.Generic;

namespace UniLinq{
	public static class EnumerableExtension{
		public static HashSet<T> ToHashSet<T>(this IEnumerable<T> self)
		{
			return new HashSet<T> (self.Distinct ());
		}
	}
}
