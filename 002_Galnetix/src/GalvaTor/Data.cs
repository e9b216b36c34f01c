/*
 * Root container for loaded game data. The other partial files nest their types inside Data, and
 * these fields hold the loaded instances. Nothing here initializes them, so each field stays null
 * until it is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalvaTor
{
	public partial class Data
	{
		//- Info
		public Dictionary< int, ItemDropProbability[] > m_ItemDrop;
		public UserLevel[] m_UserLevel;
		public StageDescription m_StageDescription;
		public Speech[] m_Speech;
		public LadderMap[] m_Array_LadderMap;
		public Common.InfoField[] m_Array_InfoField;
		public Map.Option m_MapOption;
		public Map m_Map;
		public Script.InfoTarget[] m_Array_Script_InfoTarget;
		public Script.InfoAction[] m_Array_Script_InfoAction;
		public Script m_Script;
		public Quest[] m_Array_Quest;
		public SpaceState m_SpaceState;
		public System.Collections.Generic.List< AIController[] > m_List_Array_AIController;
		public AIBalloon[] m_Array_AIBalloon;
	}
}
