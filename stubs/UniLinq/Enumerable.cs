// Stand-in for UniLinq's Enumerable, ILookup and IOrderedEnumerable (UniLinq is a LINQ-to-objects
// copy for Unity's AOT platforms). The client's src/UniLinq holds the rest of the library
// (Grouping, Lookup, OrderedEnumerable, QuickSort, ...): ordering and grouping are built on those,
// and the other operators hand on to System.Linq. Only the operators that the client calls.
using System;
using System.Collections.Generic;

namespace UniLinq
{
    public interface ILookup<TKey, TElement> : IEnumerable<IGrouping<TKey, TElement>>
    {
        int Count { get; }
        IEnumerable<TElement> this[TKey key] { get; }
        bool Contains(TKey key);
    }

    public interface IOrderedEnumerable<TElement> : IEnumerable<TElement>
    {
        IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey>(Func<TElement, TKey> selector, IComparer<TKey> comparer, bool descending);
    }

    public static class Enumerable
    {
        public static IEnumerable<TResult> Empty<TResult>()
        {
            return System.Linq.Enumerable.Empty<TResult>();
        }

        public static IEnumerable<TResult> Repeat<TResult>(TResult element, int count)
        {
            return System.Linq.Enumerable.Repeat(element, count);
        }

        public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            return System.Linq.Enumerable.Where(source, predicate);
        }

        public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
        {
            return System.Linq.Enumerable.Select(source, selector);
        }

        public static IEnumerable<TResult> SelectMany<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, IEnumerable<TResult>> selector)
        {
            return System.Linq.Enumerable.SelectMany(source, selector);
        }

        public static IEnumerable<TResult> Cast<TResult>(this System.Collections.IEnumerable source)
        {
            return System.Linq.Enumerable.Cast<TResult>(source);
        }

        public static IEnumerable<TSource> Concat<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
        {
            return System.Linq.Enumerable.Concat(first, second);
        }

        public static IEnumerable<TSource> Distinct<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.Distinct(source);
        }

        public static IEnumerable<TSource> Distinct<TSource>(this IEnumerable<TSource> source, IEqualityComparer<TSource> comparer)
        {
            return System.Linq.Enumerable.Distinct(source, comparer);
        }

        public static IEnumerable<TSource> Except<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
        {
            return System.Linq.Enumerable.Except(first, second);
        }

        public static IEnumerable<TSource> Take<TSource>(this IEnumerable<TSource> source, int count)
        {
            return System.Linq.Enumerable.Take(source, count);
        }

        public static IEnumerable<TSource> TakeWhile<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            return System.Linq.Enumerable.TakeWhile(source, predicate);
        }

        public static TSource First<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.First(source);
        }

        public static TSource FirstOrDefault<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.FirstOrDefault(source);
        }

        public static TSource Last<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.Last(source);
        }

        public static bool Any<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.Any(source);
        }

        public static int Count<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.Count(source);
        }

        public static int Sum<TSource>(this IEnumerable<TSource> source, Func<TSource, int> selector)
        {
            return System.Linq.Enumerable.Sum(source, selector);
        }

        public static TSource Max<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.Max(source);
        }

        public static int Max<TSource>(this IEnumerable<TSource> source, Func<TSource, int> selector)
        {
            return System.Linq.Enumerable.Max(source, selector);
        }

        public static TSource Min<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.Min(source);
        }

        public static TAccumulate Aggregate<TSource, TAccumulate>(this IEnumerable<TSource> source, TAccumulate seed,
            Func<TAccumulate, TSource, TAccumulate> func)
        {
            return System.Linq.Enumerable.Aggregate(source, seed, func);
        }

        public static TSource[] ToArray<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.ToArray(source);
        }

        public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source)
        {
            return System.Linq.Enumerable.ToList(source);
        }

        public static Dictionary<TKey, TSource> ToDictionary<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            return System.Linq.Enumerable.ToDictionary(source, keySelector);
        }

        public static Dictionary<TKey, TElement> ToDictionary<TSource, TKey, TElement>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector, Func<TSource, TElement> elementSelector)
        {
            return System.Linq.Enumerable.ToDictionary(source, keySelector, elementSelector);
        }

        public static IOrderedEnumerable<TSource> OrderBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            return new OrderedSequence<TSource, TKey>(source, keySelector, null, SortDirection.Ascending);
        }

        public static IOrderedEnumerable<TSource> OrderByDescending<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            return new OrderedSequence<TSource, TKey>(source, keySelector, null, SortDirection.Descending);
        }

        /// <summary>
        /// Groups in order of each key's first appearance; elements keep their source order.
        /// </summary>
        public static IEnumerable<IGrouping<TKey, TSource>> GroupBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // Because this method is an iterator, nothing here runs until the result is first
            // enumerated. A null source or keySelector therefore raises no error at the call, only
            // a NullReferenceException during enumeration. UniLinq's GroupBy, like System.Linq's,
            // checks both arguments at the call and throws ArgumentNullException there.
            var groups = new Dictionary<TKey, List<TSource>>();
            var keys = new List<TKey>();
            List<TSource> nullKeyElements = null;
            foreach (var element in source)
            {
                var key = keySelector(element);
                List<TSource> group;
                if (key == null)
                {
                    if (nullKeyElements == null)
                    {
                        nullKeyElements = new List<TSource>();
                        keys.Add(key);
                    }
                    group = nullKeyElements;
                }
                else if (!groups.TryGetValue(key, out group))
                {
                    group = groups[key] = new List<TSource>();
                    keys.Add(key);
                }
                group.Add(element);
            }
            foreach (var key in keys)
                yield return new Grouping<TKey, TSource>(key, key == null ? nullKeyElements : groups[key]);
        }
    }
}
