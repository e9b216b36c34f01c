/*
 * Shows two team totals at the top centre. Init fixes size and position, picks both team icons by
 * stage mode and zeroes both counters. Sum_Count adds to one team's total and rewrites that team's
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor {
	public class Information_CountTeam : Base_MonoBehaviour {
		#region Variable
		private int[] 		m_Count;
		#endregion
		
		#region Function
		public override void Init (Transform parent)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 0, 318, 0);
			Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 700, 83);

			m_Count = new int[2];
			for ( int i=0; i<m_Count.Length ;i++) {
      			m_Count[i] = 0;
			}

			// Other stage modes keep the prefab's icons.
			switch ( ManagerStage.m_Instance.Get_Stage_Mode() ) {
				case Map_Mode.User_Clover :
					m_Childs["Blue/Icon"].m_Image.sprite = Util.m_Instance.Get_Sprite("Icon/Count/Clover");
					m_Childs["Red/Icon"].m_Image.sprite = Util.m_Instance.Get_Sprite("Icon/Count/Clover");
					break ;
				case Map_Mode.User_Revival :	
					m_Childs["Blue/Icon"].m_Image.sprite = Util.m_Instance.Get_Sprite("Icon/Count/Revive");
					m_Childs["Red/Icon"].m_Image.sprite = Util.m_Instance.Get_Sprite("Icon/Count/Revive");
					break ;
			}

  			m_Childs["Blue/Count"].m_TextMeshProUGUI.text = "0";
			m_Childs["Red/Count"].m_TextMeshProUGUI.text = "0";
		}

		public void Sum_Count (int teamslot, int count)
		{
			// teamslot must be 0 or 1. Index 0 updates the Red label and 1 updates the Blue label;
			// any other value fails on the array access.
			m_Count[teamslot] += count;
			string path = string.Empty;
			switch ( teamslot ) {
				case 0 : path = "Red/Count"; break;
				case 1 : path = "Blue/Count"; break;
			}

			m_Childs[path].m_TextMeshProUGUI.text = string.Format("{0}", m_Count[teamslot]);
		}
		#endregion
		
	}

}
