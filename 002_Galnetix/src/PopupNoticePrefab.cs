/*
 * Timed notice banner: OpenPopup shows the text in one color, stores how long it stays, and sizes
 * the backgrounds a frame later. Each Update moves the banner to the last sibling, so it draws
 * above the others. It also adds unscaled time until the view time is passed, then the banner
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PopupNoticePrefab : MonoBehaviour
{
    [TransformPath("Text_Notice")]
    public Text text_Notice;

    [TransformPath("Image_Background/Image_BG1", "Image_Background/Image_BG2")]
    public Image[] img_Background;

    GameObject _GameObject;
    Transform _Transform;
    RectTransform _RectTransform;
    Transform _Parent;

    float _noticeViewTime;
    float _pastTime;

    /// <summary>
    /// True by default, so no timing happens until OpenPopup starts it.
    /// </summary>
    bool _isViewTimeOver = true;

    /// <summary>
    /// These properties cache components on first use and reuse them afterwards.
    /// </summary>
    public GameObject m_GameObject
    {
        get
        {
            if (_GameObject == null)
                _GameObject = gameObject;
            return _GameObject;
        }
    }

    public Transform m_Transform
    {
        get
        {
            if (_Transform == null)
                _Transform = transform;
            return _Transform;
        }
    }


    public RectTransform m_RectTransform
    {
        get
        {
            if (_RectTransform == null)
                _RectTransform = m_GameObject.GetComponent<RectTransform>();
            return _RectTransform;
        }
    }

    public Transform m_Parent
    {
        get
        {
            if (_Parent == null)
                _Parent = m_Transform.parent;
            return _Parent;
        }
    }

    public void OpenPopup(string _noticeText, float _viewTime)
    {
        string text = string.Format("<color=#ff6000>{0}</color>", _noticeText);
        text_Notice.text = text;
        _noticeViewTime = _viewTime;
        _isViewTimeOver = false;

        StartCoroutine(SetBacgroundSize());
    }

    IEnumerator SetBacgroundSize()
    {
        // Waiting one frame lets the preferred size reflect the new text.
        yield return null;

        for (int i = 0, count = img_Background.Length; i < count; i++)
        {
            // Each background gets half the text width plus 20, and the text height plus 10. A 360
            // by 30 text gives 200 by 40.
            img_Background[i].GetComponent<RectTransform>().sizeDelta = new Vector2((text_Notice.preferredWidth + 40) / 2, (text_Notice.preferredHeight + 10));
        }
    }

    private void Release()
    {
        _noticeViewTime = 0;
        _pastTime = 0;

        Destroy(gameObject);
    }

    private void CheckViewTime()
    {
        if (_isViewTimeOver)
        {
            return;
        }

        // Unscaled time keeps the countdown running when Time.timeScale is changed.
        _pastTime += Time.unscaledDeltaTime;

        if (_pastTime > _noticeViewTime)
        {
            _isViewTimeOver = true;
            Release();
        }
    }

    private void Update()
    {
        // Checked every frame, so banners or other children added later can't cover this one.
        if (m_RectTransform.GetSiblingIndex() != m_Parent.childCount - 1)
        {
            m_RectTransform.SetSiblingIndex(m_Parent.childCount - 1);
        }

        if (!_isViewTimeOver)
        {
            CheckViewTime();
        }
    }
}
