/*
 * Shows an item popup with a title and one of three layouts chosen by popupType. Every call first
 * hides all layouts, then activates the chosen one and fills it from the item arguments. Layouts 0
 * and 1 are filled through TutorialItem slots, and layout 2 by swapping sprites on its Image
 * components. Close hides m_visualObject, which holds the whole popup.
 */
using UnityEngine;
using static MItem;
using UnityEngine.UI;

public class TutorialItemPopup : MonoBehaviour
{
    private Transform _transform;
    private RectTransform _rectTransform;
    private GameObject _gameObject;

    [TransformPath("VisualObject")]
    public GameObject m_visualObject;
    [TransformPath("VisualObject/Popup1", "VisualObject/Popup2", "VisualObject/Popup3")]
    public GameObject[] m_popups;
    [TransformPath("VisualObject/PopupBack/Title")]
    public TMPro.TextMeshProUGUI m_title;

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
                _rectTransform = m_transform.GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    public GameObject m_gameObject
    {
        get
        {
            if (_gameObject == null)
            {
                _gameObject = gameObject;
            }
            return _gameObject;
        }
    }

    public void Show(string title, int popupType, params Item[] item)
    {
        m_visualObject.SetActive(true);
        m_title.text = title;

        // Because all layouts are hidden first, a popupType other than 0, 1 or 2 leaves only the
        // title visible.
        for (int i = 0; i < m_popups.Length; i++)
        {
            m_popups[i].SetActive(false);
        }

        switch (popupType)
        {
            case 0:
                m_popups[0].SetActive(true);
                // Passing true includes inactive slots, so slots hidden by an earlier call are
                // found again. All slots are hidden, then one is enabled per item, so the item
                // count must not exceed the slot count or the indexing throws.
                var tutorialItems0 = m_popups[0].GetComponentsInChildren<TutorialItem>(true);
                for (int i = 0; i < tutorialItems0.Length; i++)
                {
                    tutorialItems0[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < item.Length; i++)
                {
                    tutorialItems0[i].gameObject.SetActive(true);
                    tutorialItems0[i].SetItem(item[i]);
                }
                break;
            case 1:
                m_popups[1].SetActive(true);
                var tutorialItems1 = m_popups[1].GetComponentsInChildren<TutorialItem>(true);
                for (int i = 0; i < tutorialItems1.Length; i++)
                {
                    tutorialItems1[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < item.Length; i++)
                {
                    tutorialItems1[i].gameObject.SetActive(true);
                    tutorialItems1[i].SetItem(item[i]);
                }
                break;
            case 2:
                m_popups[2].SetActive(true);
                // Only active Images are returned, in hierarchy order, including any Image on
                // m_popups[2] itself. Item i gets the i-th of them, so there must be at least as
                // many Images as items.
                var tutorialImages = m_popups[2].GetComponentsInChildren<Image>();
                for (int i = 0; i < item.Length; i++)
                {
                    tutorialImages[i].sprite = MVP.MonoSingleton<MItemSpriteManager>.Instance.GetSprite("" + (int)item[i]);
                }
                break;
        }
    }

    public void Close()
    {
        m_visualObject.SetActive(false);
    }
}
