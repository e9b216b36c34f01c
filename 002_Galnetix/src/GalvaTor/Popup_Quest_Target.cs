/*
 * Shows the quest target icon from ManagerGame in a panel 132 by 146 in size, placed at offset
 * (84, -71) after centering.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor
{
	public class Popup_Quest_Target : Base_MonoBehaviour
	{
		public Popup_Quest_Target()
		{
		}
		public override void Init(Transform parent)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 84, -71, 0);
			Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 132, 146);

			m_Childs["Icon"].m_Image.sprite = ManagerGame.m_Instance.Get_Quest_Target_Icon();
		}
	}
}
