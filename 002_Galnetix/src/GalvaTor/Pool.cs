/*
 * Stack-like buffer: Add pushes and doubles storage when full, Get pops the newest item or default
 * when empty, and GetAll copies everything out and empties the pool.
 */
using System;

namespace GalvaTor
{
    public class Pool<T> {
        public int m_capacity {get;set;}
        private T []m_array;
        private T []m_sub;
        private int m_index;

        public Pool(int capacity) {
            m_capacity = capacity;
            m_array = new T[capacity];
            m_sub = new T[capacity];
        }

        public void Add(T t) {
            if (m_index >= m_capacity)
                Expend();
            
            m_array[m_index++] = t;        
        }

        public T Get() {
            if (m_index < 1)
                return default(T);
            return m_array[--m_index];
        }

        /// <summary>
        /// Returns the same reused array at full capacity length, so entries past the copied count
        /// keep older values.
        /// </summary>
        public T[] GetAll() {
            Array.Copy(m_array, 0, m_sub, 0, m_index);
            m_index = 0;
            return m_sub;
        }

        /// <summary>
        /// Doubles both arrays, for example capacity 4 to 8, copying existing items over.
        /// </summary>
        public void Expend() {
            T[] arr = new T[m_capacity * 2];
            m_sub = new T[m_capacity * 2];
            Array.Copy(m_array, arr, m_capacity);
            m_capacity *= 2;
            m_array = arr;
        }
    }
}
