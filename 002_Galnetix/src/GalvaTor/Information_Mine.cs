/*
 * Marker that follows one player's character. Init sizes it and registers a listener that shows it
 * when the game enters the Init state. Set_Data moves the player-state listener from the previous
 * player to the new one. While the marker is active, Update keeps it above that player's HP bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor {
	public class Information_Mine : Base_MonoBehaviour {
		#region Variable
		public MPlayer		m_Player;
		public Vector3		m_hight;
		#endregion

		#region Function
		public override void Init (Transform parent)
		{
			base.Init(parent);
			
			Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 0, 0, 0);
			Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 60, 72);
	
			AddListener_GameState(delegate {
				switch ( m_Game_State ) {
					case MGameManager.GameState.Init :
						Set_Active(true);
						break ;
				}
			}, MGameManager.GameState.Init);
		}
		
		public void Set_Data (MPlayer player)
		{
			RemoveListener_PlayerState(m_Player, OnListener_PlayerState);
			AddListener_PlayerState(m_Player = player, OnListener_PlayerState);
		}

		private void OnListener_PlayerState (MUnit unit, MUnit.State state)
		{
			// On death the marker stays visible in clover and revival modes and is hidden in every
			// other mode. On revival it is shown in all modes.
			switch ( state ) {
				case MUnit.State.Dead : 
					switch(MGameManager.Instance.m_mode)
					{
					case Map_Mode.User_Clover: m_GameObject.SetActive(true); break;
					case Map_Mode.User_Revival: m_GameObject.SetActive(true); break;
					default: m_GameObject.SetActive(false); break;
					}
					break ;
				case MUnit.State.Revival : 
					switch(MGameManager.Instance.m_mode)
					{
					case Map_Mode.User_Clover: m_GameObject.SetActive(true); break;
					case Map_Mode.User_Revival: m_GameObject.SetActive(true); break;
					default: m_GameObject.SetActive(true); break;
					}
					break ;
			}
		}
		#endregion
		
		private void Update ()
		{ 
			if ( m_GameObject.activeSelf == false ) return ;
			FollowTarget();
		}
		
		private void FollowTarget ()
		{
			if ( m_Player == null ) return ;
			
			// The vertical offset is reset every frame: 130 in clover mode and 80 otherwise.
			// Unlike in Information_CountPlayer, it is added after conversion to UI space.
			if ( MGameManager.Instance.m_mode == Map_Mode.User_Clover ) {
				m_hight.y = 130;

			} else {
				m_hight.y = 80;
			}
			
			Vector3 vec3 	= MGameManager.Instance.GetUIPosition(m_Player.m_HPBarPosition) + m_hight;
			vec3.z = 0;
			
			transform.position = vec3;
		}

  }

}
