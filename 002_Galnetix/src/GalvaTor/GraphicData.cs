#if UNITY_EDITOR 
using System;
#endif
using UnityEngine;
using System.Collections.Generic;
using GalvaTor;

namespace GalvaTor
{
	public class GraphicData
	{
		public class Mapset
		{
			private int m_iMapsetHash;
			private Dictionary<int, Layer> m_Layer;

			public int iMapsetHash { get { return m_iMapsetHash; } }
			public Dictionary<int, Layer> layer { get { if (m_Layer == null) { m_Layer = new Dictionary<int, Layer>(); for (int i = 0; i < ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Layer.Length; ++i) { m_Layer.Add(ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Layer[i].iInfoHash, new Layer(m_iMapsetHash, ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Layer[i].iInfoHash)); } } return m_Layer; } }

			public Mapset(int mapsethash)
			{
				m_iMapsetHash = mapsethash;
			}
		}

		public class Layer
		{
			private int m_iMapsetHash;
			private int m_iLayerHash;
			private List<Graphic.MySprite> m_Resources;

			public int iMapsetHash { get { return m_iMapsetHash; } }
			public int iLayerHash { get { return m_iLayerHash; } }
			public List<Graphic.MySprite> resources { get { if (m_Resources == null) { m_Resources = new List<Graphic.MySprite>(); for (int i = 0; i < Global.graphicdata.data.spaceresource.Count; ++i) { if (Global.graphicdata.data.spaceresource[i].iMapsetHash != m_iMapsetHash) { continue; } if (Global.graphicdata.data.spaceresource[i].iLayerHash != m_iLayerHash) { continue; } for (int j = 0; j < Global.graphicdata.data.spaceresource[i].sprite.Count; ++j) { m_Resources.Add(Global.graphicdata.data.spaceresource[i].sprite[j]); } break; } } return m_Resources; } set { m_Resources = value; } }

			public Layer(int mapsethash, int layerhash)
			{
				m_iMapsetHash = mapsethash;
				m_iLayerHash = layerhash;
			}
		}
		#region Global

		private Dictionary<int, Mapset> m_Mapset;
		public Dictionary<int, Mapset> mapset { get { if (m_Mapset == null) { m_Mapset = new Dictionary<int, Mapset>(); for(int i=0; i < ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Mapset.Length; ++i){ m_Mapset.Add( ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Mapset[i].iInfoHash, new Mapset( ManagerData.m_Instance.m_Data.m_MapOption.m_Array_Mapset[i].iInfoHash)); } } return m_Mapset; } }

        private Graphic m_Data;
        public Graphic data { get { if (m_Data == null) m_Data = new Graphic(); return m_Data; } }

		private GUIContent[] m_tTempItemTexturArray;
		public GUIContent[] tTempItemTexturArray
		{
			get
			{
				bool doSetting = false;
				if (m_tTempItemTexturArray == null)
				{
					doSetting = true;
				}
				else
				{
					if (m_tTempItemTexturArray.Length == data.itemresource.sprite.Count)
					{
						Debug.Log(m_tTempItemTexturArray.Length);
						for (int i = 0; i < m_tTempItemTexturArray.Length; ++i)
						{
							if (m_tTempItemTexturArray[i].text == data.itemresource.sprite[i].res.texture.name)
							{
								continue;
							}
						
							doSetting = true;
							break;
						}
					}
					else
					{
						doSetting = true;
					}
				}
				
				if (doSetting == true)
				{
					m_tTempItemTexturArray = new GUIContent[data.itemresource.sprite.Count];
					for (int i = 0; i < m_tTempItemTexturArray.Length; ++i)
					{
						m_tTempItemTexturArray[i] = new GUIContent(data.itemresource.sprite[i].res.texture.name, data.itemresource.sprite[i].res.texture);
					}
				}
				
				return m_tTempItemTexturArray;
			}
		}
		#endregion
		#region Funtion


		public Sprite getSpaceResource(Data.Map.InfoMapset mapsetinfos, Data.Map.InfoLayer layerinfo, string name)
		{
			Sprite spritre = null;

			Layer layer = mapset[mapsetinfos.iInfoHash].layer[layerinfo.iInfoHash];

			for (int i = 0; i < layer.resources.Count; ++i) {
				if( layer.resources[i].res.name.GetHashCode() != name.GetHashCode()){
					continue;
				}
				spritre = layer.resources[i].res;
				break;
			}

			return spritre;
		}

		public List<Graphic.MySprite> getSpaceResources(Data.Map.InfoMapset mapsetinfos, Data.Map.InfoLayer layerinfo)
		{
			return mapset[mapsetinfos.iInfoHash].layer[layerinfo.iInfoHash].resources;
		}
		#endregion
	}
}
