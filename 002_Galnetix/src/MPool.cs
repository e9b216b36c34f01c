/*
 * A growable array used as a last-in-first-out stack: Add pushes and doubles the capacity when the
 * array is full, and Get pops the newest item or returns default(T) when empty.
 */
using UnityEngine;

public class MPool<T> {
	public int m_capacity {get;set;}
	T[] m_array;
	int m_index;
	
	public MPool(int capacity)
	{
		m_capacity = capacity;
		m_array = new T[capacity];
	}
	
	public void Clear() {
		// Only the used slots are reset, which drops the references they held.
		for (int i=0; i<m_index; ++i)
		{
			m_array[i] = default(T);
		}
		
		m_index = 0;
	}
	
	public void Add(T t) {
		if(m_index >= m_capacity)
		{
			Expend();
		}
		
		m_array[m_index++] = t;
	}
	
	public T Get()
	{
		if(m_index < 1)
		{
			return default(T);
		}
		
		return m_array[--m_index];
	}
	
	
	public void Expend()
	{
		// Doubles the capacity, and a capacity of zero becomes 1, for example 0, 1, 2, 4.
		int newCapacity = m_capacity > 0 ? m_capacity * 2 : 1;
		T[] newArray = new T[newCapacity];
		System.Array.Copy(m_array, newArray, m_capacity);
		m_capacity = newCapacity;
		
		m_array = newArray;
	}
}
