using UnityEngine;
using System.Collections;
using TMPro;

public class MExp : MonoBehaviour
{
    private Transform _transform;
    private RectTransform _rectTransform;

    public Transform m_transform
    {
        get
        {
            if (_transform == null)
            {
                _transform = transform;
            }
            return _transform;
        }
    }
    /// <summary>
    /// 3D GameObject를 2D로 하기위한 Transform
    /// </summary>
    public RectTransform m_rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    /// <summary>
    /// 껏다 키기 위해 가지고잇다.
    /// </summary>
    public GameObject m_visualObejct;
    /// <summary>
    /// 돌리기 위한
    /// </summary>
    public TextMeshProUGUI m_text;
    /// <summary>
    /// 에니메이션 끝나는
    /// </summary>
    public AnimationClip m_clip;
    
    /// <summary>
    /// 추후에 높이를 줘서 올라 갔다면 각자 가지고있고
    /// 하나의 변수로 하지 않다 보니까 조금 위치가 높았어라.. 
    /// </summary>
    private Vector3 m_hight = new Vector3(0f, 0.5f, 0f);

    /// <summary>
    /// Shows the gained experience 0.5 units above the target's HP bar point, converted to UI space
    /// with z set to 0.
    /// </summary>
    public void Init(MSpace space, int exp)
    {
        
        m_text.text = string.Format("EXP+{0}", exp);
        Vector3 pos = MGameManager.Instance.GetUIPosition(space.m_HPBarPosition + m_hight);
        pos.z = 0;
        m_rectTransform.position = pos;
        m_visualObejct.SetActive(true);
        // Hides and returns itself to the pool once the clip length has passed.
        StartCoroutine(Recycle(m_clip.length));
    }

    /// <summary>
    /// Must run on an active object, or the coroutine stops and the object is never recycled.
    /// </summary>
    IEnumerator Recycle(float time)
    {
        yield return new WaitForSeconds(time);
        m_visualObejct.SetActive(false);
        GameUIManager.Instance.RecycleMExp(this);
    }
}
