/*
 * Shows the value of Get_Quest_CountMaxAll as "x N" (e.g. 5 shows "x 5"), placed at offset (191,
 * -101) with size 85 by 64.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor
{
	public class Popup_Quest_Count : Base_MonoBehaviour
	{
		public Popup_Quest_Count()
		{
		}
		public override void Init(Transform parent)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 191, -101, 0);
			Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 85, 64);

			m_Text.text = string.Format("x {0}", ManagerGame.m_Instance.Get_Quest_CountMaxAll());
		}
	}
}
