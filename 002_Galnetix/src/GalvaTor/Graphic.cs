/*
 * Holds editor-side sprite collections: one group for each mapset and layer pair taken from the
 * ManagerData map options, and one group for items. Each group stores mapset and layer hashes and
 * resolves the names back from the same options when it needs them. Reading a group's sprite list
 * makes sure its image folder exists under the Assets image root whenever the list is null or
 * holds a null entry, then returns the list as stored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace GalvaTor
{
	public class Graphic
	{
		private List<SpaceResource>		m_SpaceResource				= null;
		private ItemResource			m_ItemResource				= null;

		//--------------------------------[ property ]--------------------------------
		private static string ResourceDefaultPath
		{
			// Root folder for all sprite groups, inside the project's Assets folder.
			get{ return Application.dataPath + "/_BelteMex/Editor/Data/Image/"; }
		}
		public List<SpaceResource> spaceresource
		{
			get
			{
				if(this.m_SpaceResource == null)
				{
					this.m_SpaceResource = new List<SpaceResource>();

					// Built once on first access, mapset-major: 3 mapsets and 2 layers give 6
					// entries ordered (m0,l0), (m0,l1), (m1,l0), and so on. Later changes to the
					// map options are not picked up unless the list is set to null.
					for(int i = 0; i < ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Mapset.Length; i++)
					{
						for(int z = 0; z < ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Layer.Length; z++)
						{
							this.m_SpaceResource.Add(new SpaceResource(ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Mapset[i].iInfoHash, ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Layer[z].iInfoHash));
						}
					}
				}

				return this.m_SpaceResource;
			}
			set
			{ 
				this.m_SpaceResource = value;
			}
		}

		public ItemResource itemresource
		{
			get
			{
				if(this.m_ItemResource == null)
				{
					this.m_ItemResource = new ItemResource();
				}

				return this.m_ItemResource;
			}
			set
			{ 
				this.m_ItemResource = value;
			}
		}

		/// <summary>
		/// Wraps a Sprite whose getter supplies a new empty Sprite in place of null, so callers
		/// always get an object back.
		/// </summary>
		public class MySprite
		{
			private Sprite m_Res;

			public MySprite(Sprite res)
			{
				this.m_Res = res;
			}

			public Sprite res
			{
				get
				{
					if(this.m_Res == null)
					{
						this.m_Res = new Sprite();
					}

					return this.m_Res;
				}
				set{ this.m_Res = value; }
			}
		}

		public class SpaceResource
		{
			private int m_iMapsetHash;
			private int m_iLayerHash;

			private List<MySprite> m_Sprite;

			public SpaceResource(int mapsetnamehash, int layernamehash)
			{
				this.m_iMapsetHash = mapsetnamehash;
				this.m_iLayerHash = layernamehash;

				this.m_Sprite = null;
			}

			//--------------------------------[ property ]--------------------------------
			public List<MySprite> sprite
			{
				// The folder check runs when the list was never set or holds at least one null
				// entry; the list itself is returned as it was stored.
				get
				{
					bool check = false;

					if(this.m_Sprite == null)
					{
						check = true;
					}
					else
					{
						for(int i = 0; i < this.m_Sprite.Count; i++)
						{
							if(this.m_Sprite[i] == null)
							{
								check = true;
								break;
							}
						}
					}

					if(check)
					{
						// Ensures <root>/<mapset name>/<layer name>/ exists, creating the parent
						// folder first and then the layer folder.
						DirectoryInfo	directoryinfo	= new DirectoryInfo(ResourceDefaultPath + this.sMapsetName);
						
						if(!directoryinfo.Exists)
						{
							directoryinfo.Create();
						}
						
						DirectoryInfo directoryinfo1 = new DirectoryInfo(ResourceDefaultPath + this.sMapsetName + "/" + this.sLayerName + "/");
						
						if(!directoryinfo1.Exists)
						{
							directoryinfo1.Create();
						}

						FileInfo[] fileinfo = directoryinfo1.GetFiles("*.png");
					}

					return this.m_Sprite;
				}
				set{ this.m_Sprite = value; }
			}

			/// <summary>
			/// Orders sprites without a texture after those with one, and textured ones by
			/// ascending pixel area; 64x64 and 32x128 both give 4096 and compare equal. Reading res
			/// on a wrapper with no sprite creates an empty one.
			/// </summary>
			private static int Compare(Graphic.MySprite a, Graphic.MySprite b)
			{
				if(a.res.texture == null && b.res.texture != null)
				{
					return 1;
				}
				else if(a.res.texture != null && b.res.texture == null)
				{
					return -1;
				}
				else if(a.res.texture == null && b.res.texture == null)
				{
					return 0;
				}
				else
				{
					int A = a.res.texture.width * a.res.texture.height;
					int B = b.res.texture.width * b.res.texture.height;

					if(A > B)
					{
						return 1;
					}
					else if(A < B)
					{
						return -1;
					}
					else
					{
						return 0;
					}
				}
				
			}

			public int iMapsetHash
			{
				get{ return this.m_iMapsetHash; }
				set{ this.m_iMapsetHash = value; }
			}
			public int iLayerHash
			{
				get{ return this.m_iLayerHash; }
				set{ this.m_iLayerHash = value; }
			}

			/// <summary>
			/// Scans every mapset for the stored hash, so the last match wins, and returns an empty
			/// string when none matches; sLayerName works the same way over the layers.
			/// </summary>
			public string sMapsetName
			{
				get
				{
					string sname = string.Empty;

					for(int i = 0; i < ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Mapset.Length; i++)
					{
						if(this.m_iMapsetHash == ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Mapset[i].iInfoHash)
						{
							sname = ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Mapset[i].sInfoName;
						}
					}

					return sname;
				}
			}
			public string sLayerName
			{
				get
				{
					string sname = string.Empty;
					
					for(int i = 0; i < ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Layer.Length; i++)
					{
						if(this.m_iLayerHash == ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Layer[i].iInfoHash)
						{
							sname = ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Layer[i].sInfoName;
						}
					}

					return sname;
				}
			}
		}

		public class ItemResource
		{
			private List<MySprite> m_Sprite				= null;

			//--------------------------------[ property ]--------------------------------
			public List<MySprite> sprite
			{
				// Same rule as the space groups, except the only folder ensured is <root>/Item/.
				get
				{
					bool check = false;
					
					if(this.m_Sprite == null)
					{
						check = true;
					}
					else
					{
						for(int i = 0; i < this.m_Sprite.Count; i++)
						{
							if(this.m_Sprite[i] == null)
							{
								check = true;
								break;
							}
						}
					}


					if(check)
					{
						DirectoryInfo	directoryinfo	= new DirectoryInfo(ResourceDefaultPath + "Item/");
						
						if(!directoryinfo.Exists)
						{
							directoryinfo.Create();
						}

						List<FileInfo> fileinfo = directoryinfo.GetFiles("*.png").ToList();
					}

					return this.m_Sprite;
				}
				set{ this.m_Sprite = value; }
			}
		}
	}
}
