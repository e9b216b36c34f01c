/*
 * Shows a speech bubble whose text comes from tutorial speech tables, either at a fixed position
 * or tracking an MSpace each frame. SetText loads a table from Data/Table/Speech/Tutorial once per
 * file name, caches it, and displays the entry at textID. SetTailDirection shows exactly one tail
 * graphic for the listed directions. FollowTarget starts a coroutine that converts the space's
 * world position into UI coordinates every frame until Close clears m_isFollowing.
 */
using PririRix;
using GalvaTor;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static GalvaTor.Data;

public class TutorialTalkBubble : MonoBehaviour
{
    public enum Target
    {
        Space,
        UI,
    }

    private Transform _transform;
    private RectTransform _rectTransform;
    private GameObject _gameObject;

    public GameObject m_tail_up;
    public GameObject m_tail_down;
    public GameObject m_tail_leftUp;
    public GameObject m_tail_leftDown;
    public GameObject m_tail_rightUp;
    public GameObject m_tail_rightDown;
    public GameObject m_visualObject;
    public TMPro.TextMeshProUGUI m_textMesh;
    private MDirection.Direction m_tailDirection;

    private bool m_isFollowing;

    /// <summary>
    /// Cache of loaded speech arrays keyed by the hash of the file name, filled lazily by SetText.
    /// </summary>
    public Dictionary<int, Speech[]> m_speechDictionary = new Dictionary<int, Speech[]>();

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

    /// <summary>
    /// Each call starts a new coroutine without stopping the old one; all of them end only when
    /// Close clears m_isFollowing.
    /// </summary>
    public void FollowTarget(string fileName, int textID, MSpace space, Vector2 relativePosition, MDirection.Direction direction = MDirection.Direction.Down)
    {
        SetText(fileName, textID);
        SetTailDirection(direction);

        m_visualObject.SetActive(true);
        m_isFollowing = true;
        // The Vector2 offset becomes a Vector3 with z set to 0 when it is passed to the coroutine.
        StartCoroutine(FollowTargetCoroutine(space, relativePosition));
    }

    public void Show(string fileName, int textID, Vector2 position, MDirection.Direction tailDirection)
    {
        SetText(fileName, textID);
        SetTailDirection(tailDirection);

        // Show does not clear m_isFollowing, so a follow that is still running will overwrite this
        // position.
        m_transform.localPosition = position;
        m_visualObject.SetActive(true);
    }

    /// <summary>
    /// fileName must not be null, because its hash is taken before the cache lookup.
    /// </summary>
    void SetText(string fileName, int textID)
    {
        int fileNameHash = fileName.GetHashCode();
        Speech[] speech;
        if (m_speechDictionary.TryGetValue(fileNameHash, out speech) == false)
        {
            DataManager dataManager = new DataManager();
            speech = dataManager.LoadJson<Speech[]>("Data/Table/Speech/Tutorial/" + fileName);
            m_speechDictionary.Add(fileNameHash, speech);
        }

        // textID indexes the loaded array directly, so it must be between 0 and the array length
        // minus one.
        m_textMesh.text = speech[textID].content;
    }

    IEnumerator FollowTargetCoroutine(MSpace space, Vector3 relativePosition)
    {
        while (m_isFollowing == true)
        {
            // Each frame, the space's world position plus the offset is converted with
            // GetUIPosition and made relative to the tutorial camera. z is zeroed before the
            // result is used as the local position.
            Vector3 pos = UITutorial.Instance.GetUIPosition(space.m_transform.position + relativePosition);
            pos -= UITutorial.Instance.m_tutorialCamera.transform.position;
            pos.z = 0;
            m_rectTransform.localPosition = pos;
            yield return null;
        }
    }

    public void SetTailDirection(MDirection.Direction tailDirection)
    {
        // All six tails are hidden first, so a change of direction never leaves two tails visible.
        m_tail_up.SetActive(false);
        m_tail_down.SetActive(false);
        m_tail_leftUp.SetActive(false);
        m_tail_leftDown.SetActive(false);
        m_tail_rightUp.SetActive(false);
        m_tail_rightDown.SetActive(false);

        switch (tailDirection)
        {
            case MDirection.Direction.Up:
                m_tail_up.SetActive(true);
                break;
            case MDirection.Direction.Down:
                m_tail_down.SetActive(true);
                break;
            case MDirection.Direction.LeftUp:
                m_tail_leftUp.SetActive(true);
                break;
            case MDirection.Direction.LeftDown:
                m_tail_leftDown.SetActive(true);
                break;
            case MDirection.Direction.RightUp:
                m_tail_rightUp.SetActive(true);
                break;
            case MDirection.Direction.RightDown:
                m_tail_rightDown.SetActive(true);
                break;
            // Any direction not listed above leaves every tail hidden.
            default:
                break;
        }
    }

    public void Close()
    {
        m_isFollowing = false;
        m_visualObject.SetActive(false);
    }
}
