/*
 * LINQ support types: a grouping that exposes its key over its elements, and a sort direction.
 */
using System.Collections.Generic;

namespace UniLinq
{
    public interface IGrouping<TKey, TElement> : IEnumerable<TElement>
    {
        TKey Key { get; }
    }

    internal enum SortDirection
    {
        Ascending,
        Descending,
    }
}
