/*
 * Deferred OrderBy and ThenBy sequences. Each OrderedSequence holds one key selector, comparer and
 * direction, plus a link to the ordering it refines. Enumeration sorts again every time: it builds
 * a chain of SortContext objects from the first key to the last and hands that chain to QuickSort.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
    internal abstract class OrderedEnumerable<TElement> : IOrderedEnumerable<TElement>
    {
        IEnumerable<TElement> source;

        /// <summary>
        /// Wraps current in this level's context, then lets the parent wrap the result, so the
        /// outermost context belongs to the first ordering.
        /// </summary>
        public abstract SortContext<TElement> CreateContext(SortContext<TElement> current);

        protected abstract IEnumerable<TElement> Sort(IEnumerable<TElement> source);

        protected OrderedEnumerable(IEnumerable<TElement> source)
        {
            this.source = source;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public virtual IEnumerator<TElement> GetEnumerator()
        {
            return Sort(source).GetEnumerator();
        }

        /// <summary>
        /// Adds a secondary ordering. The new sequence keeps this one as its parent and shares the
        /// same unsorted source, so sorting by all keys happens in one pass.
        /// </summary>
        public IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey>(Func<TElement, TKey> selector,
                IComparer<TKey> comparer, bool descending)
        {
            return new OrderedSequence<TElement, TKey>(
                    this, source, selector, comparer,
                    descending ? SortDirection.Descending : SortDirection.Ascending);
        }
    }

    internal class OrderedSequence<TElement, TKey> : OrderedEnumerable<TElement>
    {
        OrderedEnumerable<TElement> parent;
        Func<TElement, TKey> selector;
        IComparer<TKey> comparer;
        SortDirection direction;

        internal OrderedSequence(IEnumerable<TElement> source, Func<TElement, TKey> key_selector,
                IComparer<TKey> comparer, SortDirection direction)
                : base(source)
        {
            selector = key_selector;
            // A null comparer falls back to the default comparer for TKey.
            this.comparer = comparer ?? Comparer<TKey>.Default;
            this.direction = direction;
        }

        internal OrderedSequence(OrderedEnumerable<TElement> parent, IEnumerable<TElement> source,
                Func<TElement, TKey> keySelector, IComparer<TKey> comparer, SortDirection direction)
                : this(source, keySelector, comparer, direction)
        {
            this.parent = parent;
        }

        public override IEnumerator<TElement> GetEnumerator()
        {
            return base.GetEnumerator();
        }

        /// <summary>
        /// Example, OrderBy(a).ThenBy(b): level b builds its context with a null child, then parent
        /// a wraps it, so a compares first and b breaks ties.
        /// </summary>
        public override SortContext<TElement> CreateContext(SortContext<TElement> current)
        {
            SortContext<TElement> this_context = new SortSequenceContext<TElement, TKey>(
                    selector, comparer, direction, current);
            return parent == null ? this_context : parent.CreateContext(this_context);
        }

        /// <summary>
        /// Passing null makes the level being enumerated the end of the context chain.
        /// </summary>
        protected override IEnumerable<TElement> Sort(IEnumerable<TElement> source)
        {
            return QuickSort<TElement>.Sort(source, CreateContext(null));
        }
    }
}
