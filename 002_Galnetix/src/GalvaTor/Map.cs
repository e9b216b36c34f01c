/*
 * Describes a grid map and what is placed on it. A Map holds its mapset, grid counts, cell size,
 * and arrays of Space, Item, Range, Path and AiMove entries. Option holds the layer, mapset, mode
 * and custom-enum tables. Each Space records a name, integer coordinates, an index, a group, a
 * level and an InfoLayer, and copies share that layer object. The Map and Map.Item constructors
 * read ManagerData.m_Instance, so the data manager must be ready before either is built.
 */
using UnityEngine;

using System;
using System.Xml.Schema;
using System.Xml.Serialization;

using System.IO;
using System.Collections.Generic;

namespace GalvaTor
{
	public partial class Data
	{
		public class Map
		{
			//- Method
			public class Option
			{
				/// <summary>
				/// 레이어 배열.
				/// </summary>
				public InfoLayer[] m_Array_Layer;
				/// <summary>
				/// 조합 배열.
				/// </summary>
				public InfoMapset[] m_Array_Mapset;
				/// <summary>
				/// 모드 배열.
				/// </summary>
				public InfoMode[] m_Array_Mode;

				/// <summary>
				/// 유저가 지정한 에디터 열거형 배열.
				/// </summary>
				public InfoFieldEnum[] m_Array_CustomEnum;
			}
			public class Range
			{
				public Point[] m_Array_Point;

				public Range( )
				{
					this.m_Array_Point = new Point[ 0 ];
					Init( );
				}

				/// <summary>
				/// Copies the points into a new array, so later changes to slots in pointlist don't
				/// reach this Range. Array.Copy copies element values, so if Point is a reference
				/// type the point objects themselves are shared. A null pointlist throws when
				/// Length is read.
				/// </summary>
				public Range( Point[] pointlist )
				{
					this.m_Array_Point = new Point[ pointlist.Length ];
					Array.Copy( pointlist, 0, this.m_Array_Point, 0, pointlist.Length );
					Init( );
				}

				void Init( )
				{
				}
			}
			public class Path
			{
				public Point[] m_Array_Point;

				public Path( )
				{
					this.m_Array_Point = new Point[ 0 ];
					Init( );
				}

				/// <summary>
				/// Copies the points the same way as Range: a fresh array of the same length, with
				/// elements copied as Array.Copy copies them.
				/// </summary>
				public Path( Point[] pointlist )
				{
					this.m_Array_Point = new Point[ pointlist.Length ];
					Array.Copy( pointlist, 0, this.m_Array_Point, 0, pointlist.Length );
					Init( );
				}

				void Init( )
				{
				}
			}
			public class AiMove
			{
				public AiMoveType[] m_Array_MoaveType;

				public AiMove()
				{
					m_Array_MoaveType = new AiMoveType[0];
				}
			}
			public class AiMoveType
			{
				public MapMoveAI.ForceMoveAIType eMoveType;
				public int iPathIndex;
				public Point[] m_Array_Point;

				public AiMoveType( )
				{
					this.eMoveType = MapMoveAI.ForceMoveAIType.PathMove;
					this.iPathIndex = 0;
					// The points stay null here, unlike Range and Path, which start with an empty
					// array.
					this.m_Array_Point = null;
				}
			}

			public class InfoMapset : Information< Map_Mapset >
			{
				public InfoMapset( )
				{ this.sInfoName = string.Empty; }

				public InfoMapset( string infoname )
				{ this.sInfoName = infoname; }
			}

			public class InfoMode : Information< Map_Mode >
			{
				public InfoMode( )
				{ this.sInfoName = string.Empty; }

				public InfoMode( string infoname )
				{ this.sInfoName = infoname; }
			}

			/// <summary>
			/// Layer description: whether spaces on this layer take a texture name (see the sprite
			/// constructor of Space), a once flag, a color, and two counters.
			/// </summary>
			public class InfoLayer : Information< Map_Layer >
			{
				public bool m_bTex;
				public bool m_bOnce;
				public Color32 m_Color;
				public int m_Count_Max;
				public int m_Count;

				public InfoLayer( )
				{
					this.sInfoName = string.Empty;
					this.m_bTex = true;
					this.m_bOnce = false;
					Init( );
				}

				public InfoLayer( string name, bool texture, bool once )
				{
					this.sInfoName = name;
					this.m_bTex = texture;
					this.m_bOnce = once;
					Init( );
				}

				/// <summary>
				/// Both constructors call this, so the counters always start at zero. m_Color keeps
				/// its default, with all components zero.
				/// </summary>
				void Init( )
				{
					this.m_Count_Max = 0;
					this.m_Count = 0;
				}
			}

			public class Space
			{
				public struct Item
				{
					public int m_Res_ID;
					public int m_ID;

					public Item( Item item )
					{
						this.m_Res_ID = item.m_Res_ID;
						this.m_ID = item.m_ID;
					}

					public Item( int res_id, int id )
					{
						this.m_Res_ID = res_id;
						this.m_ID = id;
					}
				}

				public InfoLayer m_LayerInfo;
				public string m_sName;
				public int m_iX;
				public int m_iY;
				public int m_iIndex;
				public int m_iGroup;

				public int m_iLevel;

				public bool m_bInitCreate;

				public Item m_Item;
				/// <summary>
				/// No constructor here assigns this field, so it is 0 on every new Space, copies
				/// included.
				/// </summary>
				public int m_SpaceID;

				public Space( )
				{
					this.m_sName = string.Empty;
					this.m_iX = 0;
					this.m_iY = 0;
					this.m_iIndex = 0;
					this.m_iGroup = 0;
					// Level starts at 1 and both item ids at -1 in every constructor except the
					// copy, which takes the source's values.
					this.m_iLevel = 1;
					this.m_bInitCreate = false;
					this.m_Item.m_Res_ID = -1;
					this.m_Item.m_ID = -1;
					this.m_LayerInfo = null;
				}

				/// <summary>
				/// Field-by-field copy. The InfoLayer object is shared rather than duplicated, and
				/// a null space throws NullReferenceException.
				/// </summary>
				public Space( Space space )
				{
					this.m_sName = space.m_sName;
					this.m_iX = space.m_iX;
					this.m_iY = space.m_iY;
					this.m_iIndex = space.m_iIndex;
					this.m_iGroup = space.m_iGroup;
					this.m_iLevel = space.m_iLevel;
					this.m_bInitCreate = space.m_bInitCreate;
					this.m_Item = new Item( space.m_Item );
					this.m_LayerInfo = space.m_LayerInfo;
				}

				public Space( InfoLayer layerinfo, Graphic.MySprite resource, float x, float y, int index, int group )
				{
					this.m_LayerInfo = layerinfo;
					// Only texture layers take the sprite's resource name. On other layers the
					// name stays empty and resource is never read. A null layerinfo throws.
					if(layerinfo.m_bTex)
					{ this.m_sName = resource.res.name; }
					else
					{ this.m_sName = string.Empty; }
					// The cast truncates toward zero, so 159.7 becomes 159 and -0.5 becomes 0.
					this.m_iX = (int)x;
					this.m_iY = (int)y;
					this.m_iIndex = index;
					this.m_iGroup = group;
					this.m_iLevel = 1;
					this.m_bInitCreate = false;
					this.m_Item.m_Res_ID = -1;
					this.m_Item.m_ID = -1;
				}

				/// <summary>
				/// The argument order is group before index, the reverse of the sprite constructor.
				/// </summary>
				public Space( string id, int group, int index, int x, int y )
				{
					this.m_sName = id;
					this.m_iX = x;
					this.m_iY = y;
					this.m_iIndex = index;
					this.m_iGroup = group;
					this.m_iLevel = 1;
					this.m_bInitCreate = false;
					this.m_Item.m_Res_ID = -1;
					this.m_Item.m_ID = -1;
					this.m_LayerInfo = null;
				}
			}

			public class Item
			{
				public string m_sName;
				public InfoLayer m_LayerInfo;
				public int m_iIndex;
				public int m_iCount;

				public Item( )
				{
					this.m_sName = string.Empty;
					// Gets the default layer by hashing the string and looking it up, so
					// ManagerData.m_Instance must be set.
					this.m_LayerInfo = ManagerData.m_Instance.Hash2LayerInfo( "Block_Tex".ToInfoHash( ) );
					this.m_iIndex = 0;
					this.m_iCount = 1;
				}

				public Item( Item item )
				{
					this.m_sName = item.m_sName;
					this.m_LayerInfo = item.m_LayerInfo;
					this.m_iIndex = item.m_iIndex;
					this.m_iCount = item.m_iCount;
				}
			}
			//- Info
			public InfoMapset m_MapsetInfo;

			public int m_iNumX;
			public int m_iNumY;
			public int m_iSizeX;
			public int m_iSizeY;

			public Space[] m_Array_Space;

			public Item[] m_Array_Item;
			public Range[] m_Array_Range;
			public Path[] m_Array_Path;
			public AiMove[] m_Array_AiMove;

			public Dictionary< Map_Layer, Space[] > m_Dictionary_SpaceOfLayer;

			/// <summary>
			/// A fixed table of 100 slots; the constructor allocates it but fills no slots.
			/// </summary>
			public Space[] m_SpaceIndex;
			/// <summary>
			/// A jagged array of 100 rows; each row is null until assigned.
			/// </summary>
			public Space[][] m_SpaceGroup;

			/// <summary>
			/// Marked Obsolete; the attribute message points to the Area layer spaces as the source
			/// of the area corners.
			/// </summary>
			[Obsolete("\nUse -> Tool : ManagerData.m_Instance.m_Data.m_Map.m_Array_Space[i].m_LayerInfo.eInfoEnum == Map_Layer.Area \n       InGame : ManagerData.m_Instance.m_Data.m_Map.m_dSpace[Map_Layer.Area][0].m_X")]
			//- Area
			public int m_iAreaStartX;
			[Obsolete("\nUse -> Tool : ManagerData.m_Instance.m_Data.m_Map.m_Array_Space[i].m_LayerInfo.eInfoEnum == Map_Layer.Area \n       InGame : ManagerData.m_Instance.m_Data.m_Map.m_dSpace[Map_Layer.Area][0].m_Y")]
			public int m_iAreaStartY;
			[Obsolete("\nUse -> Tool : ManagerData.m_Instance.m_Data.m_Map.m_Array_Space[i].m_LayerInfo.eInfoEnum == Map_Layer.Area \n       InGame : ManagerData.m_Instance.m_Data.m_Map.m_dSpace[Map_Layer.Area][1].m_X")]
			public int m_iAreaEndX;
			[Obsolete("\nUse -> Tool : ManagerData.m_Instance.m_Data.m_Map.m_Array_Space[i].m_LayerInfo.eInfoEnum == Map_Layer.Area \n       InGame : ManagerData.m_Instance.m_Data.m_Map.m_dSpace[Map_Layer.Area][1].m_Y")]
			public int m_iAreaEndY;

			public Map( )
			{
				// The default mapset comes from a hash lookup, so ManagerData.m_Instance must
				// exist when a Map is constructed.
				this.m_MapsetInfo = ManagerData.m_Instance.Hash2MapsetInfo( "Floopy".ToInfoHash( ) );

				// The default grid is 16 by 9 cells of 80 by 80 units, which is 1280 by 720 in
				// total.
				this.m_iNumX = 16;
				this.m_iNumY = 9;
				this.m_iSizeX = 80;
				this.m_iSizeY = 80;

				// These arrays are null, not empty, after construction.
				this.m_Array_Space = null;
				this.m_Array_Item = null;
				this.m_Array_Range = null;
				this.m_Array_Path = null;
				this.m_Array_AiMove = null;

				this.m_Dictionary_SpaceOfLayer = new Dictionary< Map_Layer, Space[] >( );

				this.m_SpaceIndex = new Space[ 100 ];
				this.m_SpaceGroup = new Space[ 100][];

				this.m_iAreaStartX = 2;
				this.m_iAreaStartY = 1;
				// The area end is computed once from the grid size: 16 - 3 = 13 and 9 - 2 = 7.
				// Changing m_iNumX or m_iNumY later does not update it.
				this.m_iAreaEndX = this.m_iNumX - 3;
				this.m_iAreaEndY = this.m_iNumY - 2;
			}
		}
	}
}
