using System.Collections.Generic;

namespace GalvaTor {
	/// <summary>
	/// A small list for the scroll rect's item pools: Add and RemoveAt hand back the item they
	/// took or gave, so a pool can move one item in a single call.
	/// </summary>
	public class SmallList<T> {
		private readonly List<T> _List = new List<T>();

		public int Count { get { return _List.Count; } }

		public T this[int index] {
			get { return _List[index]; }
			set { _List[index] = value; }
		}

		public T Add (T item)
		{
			_List.Add(item);
			return item;
		}

		public T RemoveAt (int index)
		{
			T output = _List[index];
			_List.RemoveAt(index);
			return output;
		}

		public void Clear ()
		{
			_List.Clear();
		}
	}
}
