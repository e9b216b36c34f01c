/*
 * Stable sort helper. It copies the source into an array and sorts an array of positions rather
 * than the elements themselves, comparing positions through the SortContext chain. Elements are
 * then yielded in sorted position order.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
    internal class QuickSort<TElement>
    {
        TElement[] elements;
        int[] indexes;
        SortContext<TElement> context;

        QuickSort(IEnumerable<TElement> source, SortContext<TElement> context)
        {
            var total = new List<TElement>();
            foreach (var e in source)
                total.Add(e);
            elements = total.ToArray();
            indexes = CreateIndexes(elements.Length);
            this.context = context;
        }

        static int[] CreateIndexes(int length)
        {
            var indexes= new int [length];
            for (var i = 0; i < length; ++i)
                    indexes[i] = i;
            return indexes;
        }

        void PerformSort()
        {
            // Zero or one elements are already ordered, so no key selector runs.
            if (elements.Length <= 1)
                return;
            context.Initialize(elements);
            // Array.Sort alone is not stable, but the last context breaks ties by original index,
            // so equal elements keep their input order.
            Array.Sort(indexes, context);
        }

        public static IEnumerable<TElement> Sort(IEnumerable<TElement> source, SortContext<TElement> context)
        {
            var sorter = new QuickSort<TElement>(source, context);
            sorter.PerformSort();
            // Because Sort is an iterator, the copy and the sort happen on the first MoveNext, not
            // when Sort is called.
            for (var i = 0; i < sorter.elements.Length; ++i)
                yield return sorter.elements[sorter.indexes[i]];
        }
    }
}
