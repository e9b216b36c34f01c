/*
 * Describes the tile, block and object kinds a space can hold. Each has an id, a uniqueness flag
 * and a collider setting, and blocks and objects also have a push flag. Tiles start with collider
 * None, blocks and objects start with All, and every flag starts false.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;


namespace GalvaTor
{
	public partial class Data
	{
		public class SpaceState
		{
			//- Method
			public class Tile
			{
				public string m_Id;
				public bool m_bUnique;
				public Resource_Collider m_eCollider;

				public Tile( string id )
				{
					this.m_Id = id;
					this.m_bUnique = false;
					this.m_eCollider = Resource_Collider.None;
				}
			}

			public class Block
			{
				public string m_Id;
				public bool m_bUnique;
				public bool m_bPush;
				public Resource_Collider m_eCollider;

				public Block( string id )
				{
					this.m_Id = id;
					this.m_bUnique = false;
					this.m_bPush = false;
					this.m_eCollider = Resource_Collider.All;
				}
			}

			public class Object
			{
				public string m_Id;
				public bool m_bUnique;
				public bool m_bPush;
				public Resource_Collider m_eCollider;

				public Object( string id )
				{
					this.m_Id = id;
					this.m_bUnique = false;
					this.m_bPush = false;
					this.m_eCollider = Resource_Collider.All;
				}
			}

			//- Info
			public Tile[] m_Array_Tile;
			public Block[] m_Array_Block;
			public Object[] m_Array_Object;
		}
	}
}
