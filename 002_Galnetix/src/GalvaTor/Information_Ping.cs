/*
 * Sets up the ping readout as a 400 by 90 rect centred at (200, 315), with its text starting as
 * the bare "Ping : " label.
 */
using UnityEngine;

namespace GalvaTor
{
    public class Information_Ping : Base_MonoBehaviour
    {
        public override void Init(Transform parent)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 200f, 315f);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 400, 90);

            m_TextMeshProUGUI.text = "Ping : ";
        }
    }
}
