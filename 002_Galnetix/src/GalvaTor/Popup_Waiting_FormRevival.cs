/*
 * Revival waiting form; it only stretches itself over its parent with zero insets and sets no
 * content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor
{
	public class Popup_Waiting_FormRevival : Base_MonoBehaviour
	{
		public Popup_Waiting_FormRevival()
		{
		}
		public override void Init(Transform parent)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Stretch(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Rect(m_RectTransform, 0f, 0f, 0f, 0f);
		}
	}
}
