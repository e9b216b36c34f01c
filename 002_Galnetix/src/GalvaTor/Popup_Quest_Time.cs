/*
 * Shows the remaining quest minutes and seconds as two digits each, e.g. 3 and 7 display as "03 :
 * 07", in a 192 by 98 panel at offset (128, -45).
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor
{
	public class Popup_Quest_Time : Base_MonoBehaviour
	{
		public Popup_Quest_Time()
		{
		}
		public override void Init(Transform parent)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 128, -45, 0);
			Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 192, 98);

			m_Text.text = string.Format("{0:D2} : {1:D2}", ManagerGame.m_Instance.m_Quest_Remaining_Min, ManagerGame.m_Instance.m_Quest_Remaining_Sec);
		}
	}
}
