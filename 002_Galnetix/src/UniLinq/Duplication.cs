/*
 * Yields each selected value on its second occurrence only, so 1,2,1,1,2 gives 1,2. Both sets are
 * captured by the lazy query, so every enumeration of the result shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq{
	public static class Duplication{
		public static IEnumerable<TResult> Duplicate<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource,TResult> selector)
		{
			HashSet<TResult> duplicator = new HashSet<TResult>();
			HashSet<TResult> rets = new HashSet<TResult>();
			return source.Select(selector).Where(x=>{
				if(rets.Contains(x)){
					return false;
				}
				
				if(duplicator.Contains(x)){
					rets.Add(x);
					return true;
				}
				duplicator.Add(x);
				return false;
			});
		}
	}
}
