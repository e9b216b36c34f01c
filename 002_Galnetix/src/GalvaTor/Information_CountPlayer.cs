/*
 * Shows one player's count next to that player's character. Init places and sizes the widget,
 * picks the background sprite by index and the icon by stage mode, and Sum_Count adds to a running
 * total shown as text. In clover stages Init also subscribes to the player's buff, visibility and
 * state changes and applies each once right away. In those stages Update moves the widget each
 * frame to the player's HP-bar position offset by m_Height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor {
	public class Information_CountPlayer : Base_MonoBehaviour {
		#region Variable
		public Vector3		m_Height;
		[HideInInspector] public int		m_Slot;

		private int 		m_Count;
		#endregion

		#region Function
		public void Init (Transform parent, Vector2 position, int background, int slot)
		{
			base.Init(parent);
			
			Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, (int)position.x, (int)position.y, 0);
			Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 107, 64);
			
			// m_Slot is assigned inside the index expression, so it is set before any listener or
			// Update reads it.
			MPlayer player = MGameManager.Instance.m_players[m_Slot = slot];
			m_Childs["Background"].m_Image.sprite = Util.m_Instance.Get_Sprite(string.Format("MPrefab/UI/Infomation/PlayerCount/{0}", background));
			switch ( ManagerStage.m_Instance.Get_Stage_Mode() ) {
				case Map_Mode.User_Clover :
					m_Childs["Icon"].m_Image.sprite = Util.m_Instance.Get_Sprite("Icon/Count/Clover"); 
					player.m_onChangeBuffDelegate 	+= OnListener_PlayerBuffState;
					player.m_onChangeVisible 		+= OnListener_PlayerVisible;
					AddListener_PlayerState(player, OnListener_PlayerState);

					OnListener_PlayerBuffState(player);
					// Visibility starts switched on. Later changes arrive only through the
					// player's visibility event.
					OnListener_PlayerVisible(true);
					OnListener_PlayerState(player, player.m_currentState);
					break ;
				case Map_Mode.User_Revival :	
					m_Childs["Icon"].m_Image.sprite = Util.m_Instance.Get_Sprite("Icon/Count/Revive");
					break ;
			}
   			m_Childs["Count"].m_TextMeshProUGUI.text = "0";
		}

		public void Sum_Count (int count)
		{
			m_Count += count;
			m_Childs["Count"].m_TextMeshProUGUI.text = string.Format("{0}", m_Count);
		}

		private void OnListener_PlayerBuffState (MUnit unit)
		{
			MPlayer player = (MPlayer)unit;
			// A ghosted player fades the background, icon and count to the ghost alpha; otherwise
			// all three are fully opaque.
			if ( player.m_isGhost == true ) {
				Set_Alpha(player.m_ghostAlpha);

			} else {
				Set_Alpha(1.0f);
			}
		}
		
		private void OnListener_PlayerVisible (bool visible)
		{
			Set_Component(visible);
		}
		
		private void OnListener_PlayerState (MUnit unit, MUnit.State state)
		{
			switch ( state ) {
				// Dead hides the widget and Revival shows it again. Other states leave it as it
				// is, and while it is hidden Update does not move it.
				case MUnit.State.Dead : 
					m_GameObject.SetActive(false); 
					break ;
				case MUnit.State.Revival : 
					m_GameObject.SetActive(true); 
					break ;
			}
		}

		private void Set_Alpha (float alpha)
		{
			Color color = new Color(1.0f, 1.0f, 1.0f, alpha);
			m_Childs["Background"].m_Image.color 	= color;
			m_Childs["Icon"].m_Image.color 			= color;
			m_Childs["Count"].m_TextMeshProUGUI.color = color;
		}

		private void Set_Component (bool enabled)
		{
			m_Childs["Background"].m_Image.enabled 		= enabled;
			m_Childs["Icon"].m_Image.enabled 			= enabled;
			m_Childs["Count"].m_TextMeshProUGUI.enabled = enabled;
		}

		private void Update ()
		{
			if ( ManagerStage.m_Instance.Get_Stage_Mode() == Map_Mode.User_Revival ) return ;

			if ( m_GameObject.activeSelf == false ) return ;
			if ( MGameManager.Instance.m_players[m_Slot] == null ) return ;
			
			// The world offset m_Height is added before converting to UI space. z is set to zero
			// so the widget stays on the canvas plane.
			Vector3 vec3 	= MGameManager.Instance.GetUIPosition(MGameManager.Instance.m_players[m_Slot].m_HPBarPosition + m_Height);
			vec3.z = 0;
			
			m_RectTransform.position = vec3;
		}
		#endregion
	}

}
