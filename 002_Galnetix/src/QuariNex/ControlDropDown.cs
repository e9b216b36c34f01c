using UnityEngine;

namespace QuariNex
{
    /// <summary>
    /// Runs in edit mode as well, so OnEnable resets the open state in the editor too.
    /// </summary>
    [ExecuteInEditMode]
    /// <summary>
    /// DropDown을 구현하기 위해 앞으로 이 스크립트를 쓰도록한다.
    /// </summary>
    public class ControlDropDown : MonoBehaviour
    {
        /// <summary>
        /// Drop Down을 열었는지 여부
        /// </summary>
        bool m_Open;
        /// <summary>
        /// 당신이 선택한 인덱스
        /// </summary>
        int m_Index;
        /// <summary>
        /// DropDownButton
        /// </summary>
        public GameObject m_DropDownButton;

        /// <summary>
        /// Drop Down Item View
        /// </summary>
        public GameObject m_Item;
        /// <summary>
        /// 전체 Item Count
        /// </summary>
        public int m_ItemCount;

        /// <summary>
        /// Every enable starts the dropdown closed; the selected index is kept.
        /// </summary>
        public void OnEnable()
        {
            Init();
        }

        /// <summary>
        /// 초기화
        /// </summary>
        public void Init()
        {
            m_Open = false;
        }

        /// <summary>
        /// 갱신
        /// </summary>
        public void Reflash()
        {
            if (m_Open == true)
            {
            }
        }

        /// <summary>
        /// DropDownButton을 누를 경우
        /// </summary>
        public void OnClickDropDownButton()
        {
            // Toggles open and closed; Reflash runs after the flag changes so it sees the new
            // state.
            m_Open = !m_Open;
            Reflash();
        }

        /// <summary>
        /// DropDown 각 아이템을 눌렀을 경우
        /// </summary>
        /// <param name="index"></param>
        public void OnClickDropDownList(int index)
        {
            // Choosing an item stores the index and always closes the list.
            m_Index = index;
            m_Open = false;
            Reflash();
        }


    }
}
