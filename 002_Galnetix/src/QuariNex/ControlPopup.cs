using UnityEngine;
using UnityEngine.UI;

namespace QuariNex
{
    /// <summary>
    /// 팝업을 쉽게 띄우기 위해 만들었다.
    /// </summary>
    public class ControlPopup : MonoBehaviour
    {
        /// <summary>
        /// None, Type1 and Type2 select the background style of the popup.
        /// </summary>
        public enum BackgroundType
        {
            None,
            Type1,
            Type2
        }
        /// <summary>
        /// 팝업이 생성 될 앵커
        /// </summary>
        public Transform m_transform;
        /// <summary>
        /// Default 팝업으로 가기 위해 사용
        /// </summary>
        public Transform m_transform_Default;
        /// <summary>
        /// BK의 타입
        /// </summary>
        [HideInInspector]
        public BackgroundType m_BackgroundType;
        /// <summary>
        /// 중앙의 타이틀 내용
        /// </summary>
        [HideInInspector]
        public string m_Title;
        /// <summary>
        /// 우선 이것은 부모일경우도 있고 자식일 경우도 있을것이다.
        /// Default인 경우 부모 다른사람인 경우 자식
        /// 하기 때문에 GetCompoenet로 가져오지 않고 변수 하나 팠다.
        /// </summary>
        [HideInInspector]
        public ControlToggleGroup[] m_ToggleGroupArray;

        /// <summary>
        /// Text component that shows m_Title in the centre of the popup.
        /// </summary>
        public Text m_text_Title;
        
    }
}
