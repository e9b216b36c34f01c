/// <summary>
/// One link of a CircularLinkedList.
/// </summary>
public class Node<T>
{
	public T Value;
	public Node<T> Next;

	public Node(T value)
	{
		Value = value;
	}
}

/// <summary>
/// A singly linked ring: the last node's Next is Head, so walking Next never ends. MovePath uses it
/// for patrol routes that start over once they are done.
/// </summary>
public class CircularLinkedList<T>
{
	public Node<T> Head { get; private set; }
	Node<T> m_tail;

	public void AddLast(T value)
	{
		Node<T> node = new Node<T>(value);
		if (Head == null)
		{
			Head = node;
		}
		else
		{
			m_tail.Next = node;
		}
		m_tail = node;
		m_tail.Next = Head;
	}
}
