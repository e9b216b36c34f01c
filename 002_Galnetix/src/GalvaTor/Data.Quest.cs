/*
 * Describes a quest as a time mode with a maximum and an elapsed time, plus arrays of success and
 * fail conditions. Each condition pairs a script target and action with a required count and a
 * progress count.
 */
using UnityEngine;

using System;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace GalvaTor
{
	public partial class Data
	{
		public class Quest
		{
			public enum Type
			{ Monster_Kill, Item_Get, Block_Broken, Boss_Kill, Object_Action, Block_Arrive, NPC_Arrive, Player_Arrive, Max };

			public class Value
			{
				public Script.Target m_Target;
				public Script.Action m_Action;
				public int m_CountMax;
				public int m_Count;

				public Value( ) {
                    m_Target = new Script.Target();
                    
                    // Takes the first loaded target info and action info, so ManagerData's script
                    // info arrays must already exist and be non-empty before any Value is built.
                    m_Target.info = ManagerData.m_Instance.m_Data.m_Array_Script_InfoTarget[0];
                    m_Action = new Script.Action();
                    m_Action.info = ManagerData.m_Instance.m_Data.m_Array_Script_InfoAction[0];
                    // A condition needs one occurrence by default, and progress starts at zero.
                    m_CountMax = 1;
                    m_Count = 0;
                }
			}

            public EnumQuest.TimeMode m_TimeMode;
            public float m_TimeMax;
            public float m_Time;
            public Value[] m_Array_Value_Success;
            public Value[] m_Array_Value_Fail;

            public Quest( )
            {
                m_TimeMode = EnumQuest.TimeMode.Limit;
                m_TimeMax = 0.0f;
                m_Time = 0.0f;
                // The condition arrays start empty rather than null.
                m_Array_Value_Success = new Value[0];
                m_Array_Value_Fail = new Value[0];
            }
		}
	}
}
