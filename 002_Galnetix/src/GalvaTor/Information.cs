/*
 * Builds the in-game information overlay. Init stretches this panel over its parent, then creates
 * each sub-widget from its prefab only when its View_ check passes for the current match: PvP
 * flag, real-match flag, match type or stage mode. The widgets are parented to this transform and
 * kept in public fields. The per-player counters go into an array, so Sum_PlayerCount can route a
 * count change by player slot. The mine marker is created lazily through its property.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GalvaTor {
	public class Information : Base_MonoBehaviour {
		#region Variable
		[HideInInspector] public Information_Quest		m_Quest;
		[HideInInspector] public Information_Passive	m_Passive;
		[HideInInspector] public Information_PlayerList m_PlayerList;
		[HideInInspector] public Information_Time		m_Time;
		[HideInInspector] public Information_CountTeam	m_CountTeam;
		[HideInInspector] public Information_CountPlayer[] 	m_CountPlayer;
        private  Information_Mine _Mine;
		[HideInInspector] public Information_Ping		m_Ping;
		#endregion

        #region Property
        /// <summary>
        /// Returns null in the modes View_Mine rejects. Otherwise the marker is instantiated once,
        /// but Init runs on it again on every read.
        /// </summary>
        public Information_Mine  m_Mine { get { if (!View_Mine()) return null; if (_Mine == null) { _Mine = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/Mine")).GetComponent<Information_Mine>(); } _Mine.Init(m_Transform); return _Mine; } }
        #endregion

		#region Function
		public override void Init (Transform parent) {
			base.Init(parent);
			Util.m_Instance.Set_RectTransform_Default_Stretch(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Rect(m_RectTransform, 0, 0, 0, 0);

			Init_CountPlayer();
			Init_PlayerList();
			Init_Quest();
			Init_Passive();
			Init_Time();
			Init_TeamCount();
		}
		
		public void Init_CountPlayer ()
		{
			if ( !View_CountPlayer() ) return ;
			
			// One counter is made per entry in the players dictionary. The index i follows
			// enumeration order, not the slot key, so row position and background depend on that
			// order.
			m_CountPlayer = new Information_CountPlayer[MGameManager.Instance.m_players.Count];
			
			int i = 0;
			foreach ( KeyValuePair<int, MPlayer> entry in MGameManager.Instance.m_players ) {
				MPlayer player 	= entry.Value;
				int     slot= entry.Key;

				// Both values are reset for each entry, so any index or match type not handled
				// below keeps position zero and background 0.
				Vector2 position 	= Vector2.zero;
				int background 	= 0;

				switch ( MGameManager.Instance.m_matchType ) {
					case ixtaro.MatchType.MT_INDIVIDUAL_2:
					case ixtaro.MatchType.MT_INDIVIDUAL_3:
					case ixtaro.MatchType.MT_INDIVIDUAL_4:
						// Individual modes stack rows downward from y 322. Outside clover stages
						// the background index equals the row, 0 to 3. In clover stages it is 1
						// for the owner's player and 0 for every other player.
						if ( i == 0 ) {
							position.Set(-380.0f, 322f);
							background = ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Clover ? 0 : MGameManager.Instance.IsOwner(player) == false ? 0 : 1;
						}
						
						if ( i == 1 ) {
							position.Set(-380.0f, 252f);
							background = ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Clover ? 1 : MGameManager.Instance.IsOwner(player) == false ? 0 : 1;
						}
						
						if ( i == 2 ) {
							position.Set(-380.0f, 184f);
							background = ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Clover ? 2 : MGameManager.Instance.IsOwner(player) == false ? 0 : 1;
						}
		
						if ( i == 3 ) {
							position.Set(-380.0f, 114f);
							background = ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Clover ? 3 : MGameManager.Instance.IsOwner(player) == false ? 0 : 1;
						}
						break ;
					case ixtaro.MatchType.MT_TEAM_SOLO :
					case ixtaro.MatchType.MT_TEAM_PAIR :
						// Other entry counts in these modes leave the position at zero and the
						// background index at 0.
						if ( MGameManager.Instance.m_players.Count == 2 ) {
							if ( i == 0 ) {
								position.Set(-380.0f, 322f);
								background = ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Clover ? 0 : MGameManager.Instance.IsOwner(player) == false ? 0 : 1;
							}
							
							if ( i == 1 ) {
								position.Set(-380.0f, 247f);
								background = ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Clover ? 1 : MGameManager.Instance.IsOwner(player) == false ? 0 : 1;
							}
						} else if ( MGameManager.Instance.m_players.Count == 4) {
							if ( i == 0 ) {
								position.Set(-380.0f, 322f);
								background = 0;
							}
							
							if ( i == 1 ) {
								position.Set(-380.0f, 257f);
								background = 0;
							}
							
							if ( i == 2 ) {
								position.Set(-380.0f, 179f);
								background = 1;
							}
							
							if ( i == 3 ) {
								position.Set(-380.0f, 114f);
								background = 1;
							}
							
						}
						break;
				}
				
				m_CountPlayer[i] = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/CountPlayer")).GetComponent<Information_CountPlayer>();
				// The dictionary key is passed, not i, so Sum_PlayerCount can find this counter by
				// slot later.
				m_CountPlayer[i].Init(m_Transform, position, background, slot);
				
				i++;
      }
		}
		
		private void Init_PlayerList ()
		{
			if ( !View_PlayerList() ) return ; 
			
			m_PlayerList = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/PlayerList")).GetComponent<Information_PlayerList>();
			m_PlayerList.Init(m_Transform);
    }
		
		private void Init_Quest ()
		{
			if ( !View_Quest() ) return ;
			
			m_Quest = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/Quest")).GetComponent<Information_Quest>();
			m_Quest.Init(m_Transform);
		}
		
		private void Init_Passive ()
		{
			if ( !View_Passive() ) return ;
			
			m_Passive = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/Passive")).GetComponent<Information_Passive>();
			m_Passive.Init(m_Transform);
		}
		
		private void Init_Time ()
		{
			if ( !View_Time() ) return ;
			
			m_Time = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/Time")).GetComponent<Information_Time>();
			m_Time.Init(m_Transform);
		}

		private void Init_TeamCount ()
		{
			if ( !View_TeamCount() ) return ;
			
			m_CountTeam = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/CountTeam")).GetComponent<Information_CountTeam>();
			m_CountTeam.Init(m_Transform);
		}

        private void Init_Ping()
        {
            if (!View_Ping()) return;

            m_Ping = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/CountTeam")).GetComponent<Information_Ping>();
            m_Ping.Init(m_Transform);
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////////
        //
		// Interface
		//
		///////////////////////////////////////////////////////////////////////////////////////////////////
		public void Sum_PlayerCount (int slot, int count)
		{
			// Needs Init_CountPlayer to have built the array, which happens only in PvP clover or
			// revival stages. Only the first counter with a matching slot is updated, and an
			// unknown slot changes nothing.
			for ( int i=0; i<m_CountPlayer.Length; i++ ) {
				if ( m_CountPlayer[i].m_Slot != slot ) continue ;

				m_CountPlayer[i].Sum_Count(count);
				break ;
			}
		}

		#endregion
		
		/// <summary>
		/// The quest panel is shown only outside PvP.
		/// </summary>
		private bool View_Quest ()
		{
			if ( MGameManager.Instance.isPVP == true )  return false; 
			
			return true;
		}
		
		private bool View_Passive ()
		{
			return true;
		}
		
		/// <summary>
		/// The player list, like the timer, needs both a real match and PvP.
		/// </summary>
		private bool View_PlayerList ()
		{
			if ( MGameManager.Instance.isReal == false ) return false; 
			if ( MGameManager.Instance.isPVP == false ) return false; 
			return true;
		}
		
		private bool View_Time ()
		{
			if ( MGameManager.Instance.isPVP == false ) return false; 
			if ( MGameManager.Instance.isReal == false ) return false; 
			
			return true;
    }

		/// <summary>
		/// The team counter needs PvP, the team-solo match type and a clover or revival stage, so
		/// team-pair matches get none.
		/// </summary>
		private bool View_TeamCount ()
		{
			if ( MGameManager.Instance.isPVP == false ) return false; 
			if ( MGameManager.Instance.m_matchType != ixtaro.MatchType.MT_TEAM_SOLO ) return false; 
			if ( ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Clover && ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Revival ) return false;
			return true;
		}

        /// <summary>
        /// The listed modes hide the mine marker, and any other mode shows it.
        /// </summary>
        private bool View_Mine ()
		{
			switch ( MGameManager.Instance.m_mode ) {
    			case Map_Mode.None: 
    			case Map_Mode.Monster:
    			case Map_Mode.Story:
    			case Map_Mode.Hidden: 
    			case Map_Mode.Ai: return false; 
					default: break ;
			}
			return true;
		}

		private bool View_Ping ()
		{
			if ( MGameManager.Instance.isPVP == false ) return false;
            return true;
		}
		
		/// <summary>
		/// Per-player counters need PvP and a clover or revival stage. The stage mode is read from
		/// ManagerStage, while View_Mine reads the game manager's mode.
		/// </summary>
		private bool View_CountPlayer ()
		{
			if ( MGameManager.Instance.isPVP == false ) return false; 
			if ( ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Clover && ManagerStage.m_Instance.Get_Stage_Mode() != Map_Mode.User_Revival ) return false;
			return true;
		}

		public void Set_Quest_Translucent(bool translucent)
		{
		}	

		public void On_Animation_None ()
		{

		}

		private void Set_Quest_Alpha ()
		{

		}
	}
}
