/*
 * Runs the quest of the current stage. It tracks progress counters, a countdown and a per-frame
 * play timer, and reports success or failure to MGameManager. Gameplay objects call Process_Quest
 * with a target, an action and arguments. Check_Quest matches these against the quest's success
 * and fail entries, and the matching counters are bumped. Coroutines run on MGameManager: one for
 * the total play time and one for the quest timer, which ends in a fail for Limit quests or a
 * clear for Survive quests. Init must run first so that the counters, the timer and the coroutines
 * start from zero, and m_QuestChange is raised whenever the UI should refresh.
 */
using System.Collections;

namespace GalvaTor
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using PririRix;

    public class ManagerGame
    {
    	private static ManagerGame _Instance;
		/// <summary>
		/// Lazily created on first read; assigning any value, whatever it is, discards the instance
		/// so the next read builds a fresh one.
		/// </summary>
		public static ManagerGame m_Instance {
			get {
				if (_Instance == null) {
					_Instance = new ManagerGame ();
				}
				return _Instance;
			}
			set {
				_Instance = null;
			}
		}

		public float m_TimeProgressAccrue = 0;

		public delegate void CountChange();
		/// <summary>
		/// A single listener, replaced by SetListener_Quest_Change and raised on each counter bump
		/// and each whole-second tick of the quest timer.
		/// </summary>
		public CountChange m_QuestChange;

		private int m_QuestNumber;
		/// <summary>
		/// True while Coroutine_Quest_Time is running, so that Reset_Quest_Time does not start a
		/// second timer loop.
		/// </summary>
		private bool m_IsTimeProgress;

		/// <summary>
		/// The whole-second part of the quest time at the last m_QuestChange raise, so the timer
		/// raises it at most once per second.
		/// </summary>
		private int m_Time_Old;

		public void Init()
		{
			Init_Quest ();

			m_TimeProgressAccrue = 0;
			// The coroutine is hosted on MGameManager because this class is not a MonoBehaviour
			// and cannot run coroutines itself.
			MGameManager.Instance.StartCoroutine(Coroutine_AccrueTime());
		}

		IEnumerator Coroutine_AccrueTime(){
			// Runs forever and adds frame time only while the game state is Play, so pauses and
			// menus do not count.
			while (true) {
				if (MGameManager.Instance.m_gameState == MGameManager.GameState.Play) {
					m_TimeProgressAccrue += Time.deltaTime;
				}
				yield return null;
			}
		}

		/*
			시간에 지표에 대한 로직 관계
		*/
		public Data.Quest m_Quest{
			get{
				return ManagerData.m_Instance.m_Data.m_Array_Quest [m_QuestNumber];
			}
		}

		public Data.Quest.Value[] m_Quest_Values_Success{
			get{
				// Repairs the quest data so that callers can always loop: it ensures an array with
				// entry 0 present and a non-null value list, which is empty if there is none.
				if (ManagerData.m_Instance.m_Data.m_Array_Quest == null || ManagerData.m_Instance.m_Data.m_Array_Quest.Length == 0) {
					ManagerData.m_Instance.m_Data.m_Array_Quest = new Data.Quest[1];
				}
				if (ManagerData.m_Instance.m_Data.m_Array_Quest.Length > 0 && ManagerData.m_Instance.m_Data.m_Array_Quest [0] == null) {
					ManagerData.m_Instance.m_Data.m_Array_Quest [0] = new Data.Quest ();
				}
				if (ManagerData.m_Instance.m_Data.m_Array_Quest [m_QuestNumber].m_Array_Value_Success == null) {
					ManagerData.m_Instance.m_Data.m_Array_Quest [m_QuestNumber].m_Array_Value_Success = new Data.Quest.Value[0];
				}
				return ManagerData.m_Instance.m_Data.m_Array_Quest[m_QuestNumber].m_Array_Value_Success;
			}
		}

		public Data.Quest.Value[] m_Quest_Values_Fail{
			get{
				if (ManagerData.m_Instance.m_Data.m_Array_Quest == null) {
					ManagerData.m_Instance.m_Data.m_Array_Quest = new Data.Quest[1];
				}
				if (ManagerData.m_Instance.m_Data.m_Array_Quest.Length > 0 && ManagerData.m_Instance.m_Data.m_Array_Quest [0] == null) {
					ManagerData.m_Instance.m_Data.m_Array_Quest [0] = new Data.Quest ();
				}
				if (ManagerData.m_Instance.m_Data.m_Array_Quest [m_QuestNumber].m_Array_Value_Fail == null) {
					ManagerData.m_Instance.m_Data.m_Array_Quest [m_QuestNumber].m_Array_Value_Fail = new Data.Quest.Value[0];
				}
				return ManagerData.m_Instance.m_Data.m_Array_Quest[m_QuestNumber].m_Array_Value_Fail;
			}
		}

		public float m_Quest_Remaining_Time
		{
			get{
				// The elapsed time is truncated before subtracting; for example TimeMax 125 and
				// Time 3.7 give 125 - 3 = 122.
				return (m_Quest.m_TimeMax - (int)m_Quest.m_Time);
			}
		}

		public int m_Quest_Remaining_Min{
			get{
				// Continuing the example, 122 / 60 gives 2 minutes, and 122 % 60 below gives 2
				// seconds.
				return (int)(m_Quest.m_TimeMax - (int)m_Quest.m_Time) / 60;
			}
		}

		public int m_Quest_Remaining_Sec{
			get{
				return (int)(m_Quest.m_TimeMax - (int)m_Quest.m_Time) % 60;
			}
		}

		public void Init_Quest(){
			// Stages without quests, and control builds, keep their previous quest state
			// untouched.
			if (IsQuestVisible () == false) {
				return;
			}

			m_QuestNumber = 0;
			// Clearing the flag lets Reset_Quest_Time start a new timer coroutine below.
			m_IsTimeProgress = false;

			for (int i = 0; i < m_Quest_Values_Success.Length; i++) {
				m_Quest_Values_Success [i].m_Count = 0;
			}
			m_Quest.m_Time = m_Time_Old = 0;

			// Only quests with a positive TimeMax get a timer; both Limit and Survive modes use
			// it.
			if (Is_Quest_TimeActive ()) {
				Reset_Quest_Time ();
			}
		}

		/*
		 * 퀘스트 종류에 따라 타이틀 및 아이콘 표시 데이터를 셋팅
		 * 
		 */
		public string Get_Quest_Mode_Title(){
			string value = "Function - Get_Quest_Mode_Title() : Is No There Quest";
			// The localisation key is built from the first success entry's target and action names
			// in upper case, so both names must have matching I18N entries. Modes other than Limit
			// and Survive keep the fallback key.
			switch (m_Quest.m_TimeMode) {
			case EnumQuest.TimeMode.Limit:
				if (m_Quest_Values_Success.Length == 0) {
					return string.Empty;
				} 
				{				
					string target = m_Quest_Values_Success [0].m_Target.info.eInfoEnum.ToString ();
					string action = m_Quest_Values_Success [0].m_Action.info.eInfoEnum.ToString ();

					value = string.Format ("LIMIT_{0}_{1}",target.ToUpper (), action.ToUpper());		
				}
					break;
			case EnumQuest.TimeMode.Survive:	
				value = string.Format ("LIMIT_NONE_NONE");
				break;
			}
			return Galnetix.I18N.Get (value);
		}

		public Sprite Get_Quest_Mode_Icon(){
			Sprite sp = null;
			switch (m_Quest.m_TimeMode) {
			case EnumQuest.TimeMode.Limit:
				{
					if (m_Quest_Values_Success.Length == 0) {
						return null;
					}
					// The sprite is chosen by the first success entry's target and action pair.
					// Any pair not listed here leaves sp null.
					if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Block &&
					    m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Brocken) {
						sp = Resources.Load<Sprite> (string.Format ("Icon/Quest/{0}", 5));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Boss &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Die) {
						sp = Resources.Load<Sprite> (string.Format ("Icon/Quest/{0}", 8));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Item &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Get) {
						sp = Resources.Load<Sprite> (string.Format ("Icon/Quest/{0}", 3));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Item &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Spawn) {
						sp = Resources.Load<Sprite> (string.Format ("Icon/Quest/{0}", 6));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Monster &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Die) {
						sp = Resources.Load<Sprite> (string.Format ("Icon/Quest/{0}", 1));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Object &&
					    m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Brocken) {
						sp = Resources.Load<Sprite> (string.Format ("Icon/Quest/{0}", 4));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.User &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.EnterPosition) {
						sp = Resources.Load<Sprite> (string.Format ("Icon/Quest/{0}", 7));
					}
				}
				break;
			case EnumQuest.TimeMode.Survive:	
				sp = Resources.Load<Sprite> (string.Format("Icon/Quest/{0}", 2));
				break;
			}
			return sp;
		}

		public Sprite Get_Quest_Mode_Background(){
			Sprite sp = null;
			switch (m_Quest.m_TimeMode) {
			case EnumQuest.TimeMode.Limit:
				{
					if (m_Quest_Values_Success.Length == 0) {
						return null;
					}
					// Uses the same pair lookup as Get_Quest_Mode_Icon, but loads background
					// sprites; some pairs share a background.
					if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Block &&
					    m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Brocken) {
						sp = Resources.Load<Sprite> (string.Format ("MPrefab/UI/Popup/Quest/Raw/Background{0}", 4));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Boss &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Die) {
						sp = Resources.Load<Sprite> (string.Format ("MPrefab/UI/Popup/Quest/Raw/Background{0}", 1));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Item &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Get) {
						sp = Resources.Load<Sprite> (string.Format ("MPrefab/UI/Popup/Quest/Raw/Background{0}", 3));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Item &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Spawn) {
						sp = Resources.Load<Sprite> (string.Format ("MPrefab/UI/Popup/Quest/Raw/Background{0}", 5));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Monster &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Die) {
						sp = Resources.Load<Sprite> (string.Format ("MPrefab/UI/Popup/Quest/Raw/Background{0}", 1));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.Object &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.Brocken) {
						sp = Resources.Load<Sprite> (string.Format ("MPrefab/UI/Popup/Quest/Raw/Background{0}", 4));
					} else if (m_Quest_Values_Success [0].m_Target.info.eInfoEnum == Script_Target.User &&
						m_Quest_Values_Success [0].m_Action.info.eInfoEnum == Script_Action.EnterPosition) {
						sp = Resources.Load<Sprite> (string.Format ("MPrefab/UI/Popup/Quest/Raw/Background{0}", 6));
					}
				}
				break;
			case EnumQuest.TimeMode.Survive:	
				sp = Resources.Load<Sprite> (string.Format ("MPrefab/UI/Popup/Quest/Raw/Background{0}", 2));
				break;
			}
			return sp;
		}

		public Sprite Get_Quest_Target_Icon(){
			Sprite target_Icon = null;
			// With no entries a generic quest icon is used. With one entry the icon depends on its
			// action. With several entries the default icon of the first entry's target type is
			// used.
			switch (m_Quest_Values_Success.Length) {
			case 0:
				target_Icon = Util.m_Instance.Get_Sprite_Icon ("Quest", string.Format ("{0}", 2));
				break;
			case 1:					
				switch (m_Quest_Values_Success [0].m_Action.info.eInfoEnum) {
				case Script_Action.Die:					
				case Script_Action.Brocken:
					{
						// The target's first field is the object id, and it is padded to three
						// digits for the icon name; for example id 7 becomes "007".
						int id = (int)m_Quest_Values_Success [0].m_Target [0];
						target_Icon = Util.m_Instance.Get_Sprite_Icon (m_Quest_Values_Success [0].m_Target.info.sInfoName, string.Format ("{0:D3}", id));
					}
					break;
				case Script_Action.RemoveAi:
				// These actions have no icon, so null is returned.
				case Script_Action.MoveSpeed:
					break;
				case Script_Action.EnterPosition:
					{
						// For EnterPosition the action fields hold the tile coordinates, and the
						// icon is that tile's sprite.
						int x = (int)m_Quest_Values_Success [0].m_Action [0];
						int y = (int)m_Quest_Values_Success [0].m_Action [1];
						target_Icon = MScriptManager.Instance.GetTileSprite (x, y);
					}
					break;				
				case Script_Action.Spawn:
				case Script_Action.Get:
					{
						int id = (int)m_Quest_Values_Success [0].m_Target [0];
						target_Icon = Util.m_Instance.Get_Sprite_Icon (m_Quest_Values_Success [0].m_Target.info.sInfoName, string.Format ("{0:D3}", id));
					}
					break;
				}

				break;
			default:
				target_Icon = Resources.Load<Sprite> (string.Format("Icon/{0}/QuestDefault", m_Quest_Values_Success [0].m_Target.info.sInfoName));
				break;
			}
			return target_Icon;
		}

		/*
		 * 퀘스트 진행 데이터 로직
		 * 전체 진행/ 각 항목별 진행 확인
		 */
		public int Get_Quest_CountMaxAll(){			
			int value = 0;
			for (int i = 0; i < m_Quest_Values_Success.Length; i++) {
				value += m_Quest_Values_Success [i].m_CountMax;
			}
			return value;
		}

		public int Get_Quest_CountAll(){
			int value = 0;
			for (int i = 0; i < m_Quest_Values_Success.Length; i++) {
				value += m_Quest_Values_Success [i].m_Count;
			}
			return value;
		}

		public bool Is_Quest_TimeActive(){
			if(IsQuestVisible() == false){
				return false;
			} 
			return m_Quest.m_TimeMax > 0;
		}

		public bool Is_Quest_TimeView(){
			return Is_Quest_TimeActive () && m_Quest.m_TimeMode == EnumQuest.TimeMode.Limit;
		}

		public bool Is_Quest_LastCount(){
			// True when exactly one count remains; for example a max total of 5 and a current
			// total of 4.
			return Get_Quest_CountMaxAll () == Get_Quest_CountAll () + 1;
		}

		public void Set_Quest_Complete(){
			// Survive quests are cleared by the timer running out, not by counts.
			if (m_Quest.m_TimeMode == EnumQuest.TimeMode.Survive) {
				return;
			}
			if (Get_Quest_CountAll () == Get_Quest_CountMaxAll ()) {
				// The clear is reported with the first success entry's target, even when there are
				// several entries.
				MGameManager.Instance.SetQuestClear (m_Quest_Values_Success[0].m_Target.info.eInfoEnum);
			}
		}

		/*
		 * 각 객체의 이벤트 발생 시점에 퀘스트 로직 체크 요청
		 * 퀘스트 달성 시 event를 통해 관련 시스템 처리 요청
		 */
		public void Process_Quest(Script_Target target, Script_Action action, object[] arg){
			if (IsQuestVisible () == false) {
				return;
			}
			
			if (m_Quest.m_TimeMode == EnumQuest.TimeMode.Limit) {
				// An event advances at most one success entry: the first one that is not yet full
				// and that matches. This way duplicate entries fill one after another.
				for (int i = 0; i < m_Quest_Values_Success.Length; i++) {
					if (m_Quest_Values_Success [i].m_Count < m_Quest_Values_Success [i].m_CountMax && Check_Quest (m_Quest_Values_Success [i], target, action, arg)) {
						m_Quest_Values_Success [i].m_Count++;
						if (m_QuestChange != null) {
							m_QuestChange ();
						}
						break;
					}
				}
			}
			for (int i = 0; i < m_Quest_Values_Fail.Length; i++) {
				// Every matching fail entry is counted. The first one to reach its max shows the
				// fail screen and stops the loop.
				if (Check_Quest (m_Quest_Values_Fail [i], target, action, arg)) {
					m_Quest_Values_Fail [i].m_Count++;
					if (m_Quest_Values_Fail [i].m_Count == m_Quest_Values_Fail [i].m_CountMax) {
						MGameManager.Instance.ShowQusetFail ();
						break;
					}
				}
			}
			if (target == Script_Target.User) {
				switch (action) {
				// The player's death fails the quest whatever the fail entries say.
				case Script_Action.Die:
					MGameManager.Instance.ShowQusetFail ();
					break;
				case Script_Action.Revive:
					if (m_Quest.m_TimeMode == EnumQuest.TimeMode.Survive) {
						return;
					}
					// In non-Survive quests, a revive whose third argument is 1 restarts the
					// countdown from zero.
					if ((int)arg [2] == 1) {
						Reset_Quest_Time ();
					}
					break;
				}
			}
		}

		public void SetListener_Quest_Change(CountChange listener){
			m_QuestChange = listener;
		}

		/*
		 * 진행 시간 처리 로직
		 */
		IEnumerator Coroutine_Quest_Time(){
			if (m_IsTimeProgress) {
				yield break;
			}
			m_IsTimeProgress = true;
			// Time advances only in Play state. m_QuestChange fires only when the whole-second
			// value changes, so the UI updates about once a second rather than every frame.
			while (m_Quest.m_Time < m_Quest.m_TimeMax) {
				if (MGameManager.Instance.m_gameState == MGameManager.GameState.Play) {
					m_Quest.m_Time += Time.deltaTime;
				}
				if (m_QuestChange != null) {
					if (m_Time_Old != (int)m_Quest.m_Time) {
						m_Time_Old = (int)m_Quest.m_Time;
						m_QuestChange ();
					}
				}
				yield return null;
			}
			m_IsTimeProgress = false;
			// Reaching TimeMax means a timeout: Limit quests fail, and Survive quests are cleared
			// with no target.
			switch (m_Quest.m_TimeMode) {
			case EnumQuest.TimeMode.Limit:
				MGameManager.Instance.ShowQusetFail ();
				break;
			case EnumQuest.TimeMode.Survive:
				MGameManager.Instance.SetQuestClear (Script_Target.None);
				break;
			}
		}

		void Reset_Quest_Time(){
			// If the timer loop is already running, zeroing the time here makes it count again
			// from the start without a second coroutine.
			m_Quest.m_Time = 0;
			if (m_IsTimeProgress == false) {
				MGameManager.Instance.StartCoroutine (Coroutine_Quest_Time());
			}
		}

		bool Check_Quest(Data.Quest.Value value, Script_Target target, Script_Action action, object[] arg){
			int argIndex = 0;
			bool check = true;
			// Both the target type and the action type must match exactly before any arguments are
			// read.
			if (value.m_Target.info.eInfoEnum != target) {
				return false;
			}
			if (value.m_Action.info.eInfoEnum != action) {
				return false;
			}
			switch (value.m_Target.info.eInfoEnum) {
			case Script_Target.Count:
				{
					// For Count targets, arg[0] must equal the target's first field, and arg[1] is
					// then compared with the action's first field. Any other action accepts once
					// the id matches.
					if ((int)arg [argIndex++] != (int)value.m_Target [0]) {
						return false;
					}
					switch (value.m_Action.info.eInfoEnum) {
					case Script_Action.Equal:
						return (int)arg [argIndex++] == (int)value.m_Action [0];
					case Script_Action.Under:
						return (int)arg [argIndex++] < (int)value.m_Action [0];
					case Script_Action.UnderEqual:
						return (int)arg [argIndex++] <= (int)value.m_Action [0];
					case Script_Action.Over:
						return (int)arg [argIndex++] > (int)value.m_Action [0];
					case Script_Action.OverEqual:
						return (int)arg [argIndex++] >= (int)value.m_Action [0];
					}
				}
				return true;
			default:
				{
					// A target with no fields matches any object of that type.
					if (value.m_Target.info.m_InfoFieldList.Length == 0) {
						check = true;
					} else if (value.m_Target.info.m_InfoFieldList [0].eInfoEnum == FieldList.TargetID && value.m_Target.info.m_InfoFieldList [1].eInfoEnum == FieldList.TargetGroup && value.m_Target.info.m_InfoFieldList [2].eInfoEnum == FieldList.TargetIndex) {
						int[] id = new int[3];
						for (int i = 0; i < 3; i++) {
							id [i] = (int)arg [argIndex++];
							// In the id/group/index form, a target field of 0 is a wildcard. For
							// example the fields (12, 0, 0) match the args (12, 3, 1).
							if (value.m_Target [i].Equals (0) || value.m_Target [i].Equals (id [i])) {
								continue;
							} 
							check = false;
							break;
						}
					} else {
						for (int i = 0; i < value.m_Target.info.m_InfoFieldList.Length; i++) {
							// Otherwise every target field must equal the next argument, in order.
							if (value.m_Target [i].Equals (arg [argIndex++])) {
								continue;
							}
							check = false;
							break;
						}
					}
					if (check) {
						for (int i = 0; i < value.m_Action.info.m_InfoFieldList.Length; i++) {
							// Time fields are skipped without using an argument. If the arguments
							// run out, the remaining action fields count as matched.
							if (value.m_Action.info.m_InfoFieldList [i].eInfoEnum == FieldList.Time) {
								continue;
							} 
							if (arg.Length <= argIndex) {
								break;
							}
							if (value.m_Action [i].Equals (arg [argIndex++]) == false) {
								return false;
							}
						}
					} else {
						return false;
					}
				}
				break;
			}
			return true;
		}

		private bool IsQuestVisible(){
			// Control builds never run quests; otherwise only Monster, Story and Hidden stage
			// modes have them.
			if (MGameManager.Instance.isControlBuild) {
				return false;
			}
			switch (ManagerStage.m_Instance.Get_Stage_Mode ()) {
			case Map_Mode.Monster:
			case Map_Mode.Story:
			case Map_Mode.Hidden:
				return true;
			default:
				return false;
			}
		}
	}
}
