/*
 * Cycles endlessly over a list of points kept in a circular linked list. GetPath returns the
 * current target, and once the caller passes that same point as origin it moves on to the next,
 * wrapping from the last point back to the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovePath
{

    Node<Point2D> m_currentNode;
    CircularLinkedList<Point2D> m_pathCircularlist = new CircularLinkedList<Point2D>();
    
	public MovePath (List<Point2D> pathCircularlist) : base()
	{
        for( int i = 0 ; i < pathCircularlist.Count ; i++ )
        {
            m_pathCircularlist.AddLast(pathCircularlist[i]);
        }
        m_currentNode = m_pathCircularlist.Head;
	}

    public Point2D GetPath(Point2D origin)
    {
        if( origin == m_currentNode.Value )
        {
            m_currentNode = m_currentNode.Next;
        }

        return m_currentNode.Value;
    }

}
