/*
 * Draws a health bar for an MSpace in screen UI and shows it only when that target's hp changes
 * during play. Update polls the target each frame. A change restarts a 1.5 s display timer and
 * sets a speed so the shown gauge slides to the new hp in 0.4 s. While the bar is shown it fades
 * with the remaining time and follows the target, then it hides when the timer runs out. Init must
 * run first so m_space is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHPBar : MonoBehaviour
{
    private Transform _transform;
    private RectTransform _rectTransform;

    public MSpace m_space;

    public Slider m_sliderBar;
    public GameObject m_visualObject;
    public Image m_backImage;
    public Image m_fillImage;

    private bool m_isShow;
    private float m_showTime;
    private Color m_color = new Color(1f, 1f, 1f, 1f);
    private float m_base_showTime = 1.5f;
    private float m_aniTime = 0.4f;

    private float m_hpMax;
    private float m_hp;

    private float m_hpPercent;

    private float m_currentHPGage;
    private float m_currentHPSpeed;


    //트렌스폼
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

    public float m_alpha
    {
        set
        {
            m_color.a = value;
            m_backImage.color = m_color;
            m_fillImage.color = m_color;
        }
    }

    public void Init(MSpace space)
    {
        m_space = space;
        m_hp = m_space.m_hp;
        m_hpMax = m_space.m_hpMax;

        m_currentHPGage = m_hp;
    }

    private void ShowHPBar()
    {
        // Outside Play, m_hp keeps its old value, so this early return repeats every frame until
        // play resumes.
        if (MGameManager.Instance.m_gameState != MGameManager.GameState.Play)
        {
            return;
        }
        m_isShow = true;
        m_showTime = m_base_showTime;
        m_hp = m_space.m_hp;
        m_hpMax = m_space.m_hpMax;
        // Example: a gauge at 100 and a new hp of 60 give (60-100)/0.4 = -100 per second, so the
        // gauge reaches 60 after 0.4 s.
        m_currentHPSpeed = (m_hp - m_currentHPGage) / m_aniTime;
        m_visualObject.SetActive(true);
    }

    private void DrawProgressBar()
    {

        if (m_hp != m_space.m_hp)
        {
            ShowHPBar();
        }

        if (m_isShow == false)
        {
            return;
        }

        if (m_showTime <= 0)
        {
            m_isShow = false;
            m_visualObject.SetActive(false);
            return;
        }
        m_currentHPGage += m_currentHPSpeed * Time.deltaTime;

        // The clamp stops the gauge from overshooting the target hp in either direction.
        if (m_currentHPSpeed < 0f && m_currentHPGage <= m_hp)
        {
            m_currentHPGage = m_hp;
        }
        else if (m_currentHPSpeed > 0f && m_currentHPGage >= m_hp)
        {
            m_currentHPGage = m_hp;
        }

        m_hpPercent = m_currentHPGage / m_hpMax;

        // Alpha is the remaining seconds, so a visible fade happens only in the last second before
        // the bar hides.
        m_alpha = m_showTime;
        m_sliderBar.value = m_hpPercent;
        m_showTime -= Time.deltaTime;
        FollowTarget();
    }

    void Update()
    {
        DrawProgressBar();
    }

    //3D오브젝트를 따라다님
    private void FollowTarget()
    {
        Vector3 pos = MGameManager.Instance.GetUIPosition(m_space.m_HPBarPosition);
        // z is zeroed so the bar stays on the UI plane.
        pos.z = 0;
        transform.position = pos;
    }
}
