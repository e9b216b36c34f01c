/*
 * Stretches the betting form over its parent and fills the Value text with prizes for ranks 1 to
 * 3. Each line puts TextMesh Pro sprite 0 before a fixed amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor
{
	public class Popup_Waiting_FormBetting : Base_MonoBehaviour
	{
		public Popup_Waiting_FormBetting()
		{
		}
		public override void Init(Transform parent)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Stretch(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Rect(m_RectTransform, 0f, 0f, 0f, 0f);

			int rankSprite = 0;
			int firstPrize = 10000;
			int secondPrize = 5000;
			int thirdPrize = 200;

			m_Childs["Value"].m_TextMeshProUGUI.text = string.Format("1위는 <sprite={0}> {1}\n2위는 <sprite={0}> {2}\n3위는 <sprite={0}> {3}\n4위는 없어 T.T", rankSprite, firstPrize, secondPrize, thirdPrize);
		}
	}
}
