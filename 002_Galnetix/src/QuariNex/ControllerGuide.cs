using UnityEngine;
using UnityEngine.UI;
namespace QuariNex
{
    /// <summary>
    /// 돌고있는 녀석을 매니저에서 해주면 끝날텐데
    /// 옛날에 뭐했는지 기억이 안난다..!
    /// 상속받아서 쓰면되겠다.
    /// </summary>
    public class ControllerGuide : MonoBehaviour
    {
        [HideInInspector]
        public Transform m_Transform;
        [HideInInspector]
        public GameObject m_gameObject;
        [HideInInspector]
        public RectTransform m_RectTransform;
        [HideInInspector]
        public Image m_Image;
        [HideInInspector]
        public bool m_bView;
        private bool m_isCanShow;

        /// <summary>
        /// Must be called before any other method, since it caches the components the rest use; the
        /// image starts hidden at its native size.
        /// </summary>
        public void Init()
        {
            m_Transform = transform;
            m_gameObject = this.gameObject;
            m_RectTransform = GetComponent<RectTransform>();
            m_Image = GetComponent<Image>();
            m_Image.SetNativeSize();
            m_Image.enabled = false;
            m_isCanShow = true;
        }

        public void SetView(bool gudideview)
        {
            m_bView = gudideview;
        }

        /// <summary>
        /// 내부위치와 이녀석의 위치를 활용해서 방향을 표시하시오.
        /// 나와 상대를 중앙에 두고 백터연산
        /// </summary>
        /// <param name="position"></param>
        /// <param name="userposition"></param>
        public void setPositionDirection(Vector3 position, Vector3 userposition)
        {
            // Shows nothing unless both the view flag and the player flag allow it.
            if (m_bView == false || m_isCanShow == false)
            {
                return;
            }

            m_Image.enabled = true;
            position.z = 0;

            // Angle of the direction on the XY plane in degrees; the minus 90 turns an up-facing
            // sprite to point along it.
            float f_Angle = Mathf.Atan2(position.y, position.x) * Mathf.Rad2Deg;

            m_RectTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, f_Angle - 90f));


            // Places the arrow 1.6 world units from the user toward the direction, then converts
            // to UI space. A zero direction normalizes to zero and puts it on the user.
            m_RectTransform.position = MGameManager.Instance.GetUIPosition(userposition + Vector3.Normalize(position) * 1.6f);
        }

        /// <summary>
        /// Overload that takes the angle directly and places the arrow 1.6 world units from the user
        /// toward the direction.
        /// </summary>
        public void setPositionDirection(Vector3 position, Vector3 userposition, float angle)
        {
            if (m_bView == false || m_isCanShow == false)
            {
                return;
            }

            m_Image.enabled = true;
            m_RectTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle - 90f));

            m_RectTransform.position = MGameManager.Instance.GetUIPosition(userposition + Vector3.Normalize(position) * 1.6f);
        }

        /// <summary>
        /// 끝낼때 호출할 메소드
        /// </summary>
        public void OnEnd()
        {
            m_Image.enabled = false;
        }

        /// <summary>
        /// 처리만 해주는거지 완전히 보장하는 없다.
        /// </summary>
        public void isPalyer(bool palyer)
        {
            // Assignment, not comparison: stores the flag and then branches on it.
            if (m_isCanShow = palyer)
            {
                m_gameObject.SetActive(true);
            }
            else
            {
                m_gameObject.SetActive(false);
            }

        }
    }
}
