/*
 * One ordering level that computes each element's key once in Initialize, then compares positions
 * by their cached keys and passes ties to the next level.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
    internal class SortSequenceContext<TElement, TKey> : SortContext<TElement>
    {
        Func<TElement, TKey> selector;
        IComparer<TKey> comparer;
        TKey[] keys;

        public SortSequenceContext(Func<TElement, TKey> selector, IComparer<TKey> comparer,
                SortDirection direction, SortContext<TElement> child_context)
                : base(direction, child_context)
        {
            this.selector = selector;
            this.comparer = comparer;
        }

        public override void Initialize(TElement[] elements)
        {
            // Children are initialized first so every level has its keys before Array.Sort starts
            // calling Compare.
            if(child_context!=null)
                child_context.Initialize(elements);
            keys = new TKey[elements.Length];
            for (int i = 0; i < keys.Length; ++i)
                keys[i] = selector(elements[i]);
        }

        public override int Compare(int first_index, int second_index)
        {
            int result = comparer.Compare(keys[first_index], keys[second_index]);
            if (result == 0)
            {
                // The child applies its own direction, so its result is returned unchanged.
                if (child_context != null)
                    return child_context.Compare (first_index, second_index);
                // A tie at the last level orders by original index. For indexes 2 and 5, ascending
                // gives 2-5 = -3; descending gives 5-2 = 3, which is negated below to -3, so 2
                // stays first either way.
                result = (direction != SortDirection.Descending) ? (first_index - second_index) : (second_index - first_index);
            }
            return (direction != SortDirection.Descending) ? result : -result;
        }
    }
}
