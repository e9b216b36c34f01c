/*
 * List entry with a visibility flag, two indexes, a position and a size. Its edge properties
 * derive from position and size: position (10, 20) with size (30, 40) gives Left 10, Top 20, Right
 * 40 and Bottom 60.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class List
		{
			public class Content
			{
				public class Item
				{
					public Item( )
					{
					}

					public bool m_IsView;
					public int m_Index;
					public int m_Type_Index;
					public Vector2 m_Position;
					public Vector2 m_Size;

					public float m_Left
					{ get { return this.m_Position.x; } }

					public float m_Top
					{ get { return this.m_Position.y; } }

					public float m_Right
					{ get { return this.m_Position.x + this.m_Size.x; } }

					public float m_Bottom
					{ get { return this.m_Position.y + this.m_Size.y; } }

					public Item Clone( int index )
					{
						// Writes index into this instance before the shallow copy is made, so the
						// source and the copy both end up with the new index.
						this.m_Index = index;
						return this.MemberwiseClone( ) as Item;
					}
				}
			}
		}
	}
}
