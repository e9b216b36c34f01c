/*
 * Pairs a key with a sequence of elements and serves as each group in Lookup. Both enumerators
 * return the wrapped sequence's own enumerator, so no elements are copied and the group reflects
 * its underlying collection.
 */
using System.Collections.Generic;

namespace UniLinq
{
    internal class Grouping<K, T> : System.Collections.IEnumerable, IEnumerable<T>, IGrouping<K, T>
    {
        private K key;
        private IEnumerable<T> group;

        public Grouping(K key, IEnumerable<T> group)
        {
            this.group = group;
            this.key = key;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return group.GetEnumerator();
        }
        public K Key
        {
            get { return key; }
            set { key = value; }
        }
        public IEnumerator<T> GetEnumerator()
        {
            return group.GetEnumerator();
        }
    }
}
