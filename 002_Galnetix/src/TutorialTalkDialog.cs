/*
 * Plays a scripted dialogue of TalkStruct entries, showing left and right portraits, a speaker
 * name, and text that is either set at once or typed out character by character. Init resets the
 * index and shows the first entry. Each Next click shows the following entry, and after the last
 * entry FinishTalk closes the dialog and runs the finish callback. Skip jumps straight to
 * FinishTalk. Portrait sprites are loaded on demand and cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialTalkDialog : MonoBehaviour
{
    private Transform _transform;
    private RectTransform _rectTransform;
    private GameObject _gameObject;

    public GameObject m_visualObject;
    public Button m_skipButton;
    public GameObject m_nextButton;
    public GameObject m_textTail;

    public Image m_character_left;
    public Image m_character_right;
    public Image m_nameBack;

    public Text m_nameText;
    public Text m_talkText;
    public UnityAction m_onFinishTalk;

    /// <summary>
    /// Index of the next entry to show. Show reads it and then increments it.
    /// </summary>
    private int m_index;
    private List<TalkStruct> m_talk = new List<TalkStruct>();
    /// <summary>
    /// True while Typing pauses between characters. OnClickNext clears it to complete the line.
    /// </summary>
    private bool m_isTyping;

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

    private void Awake()
    {
        // Only the skip button gets a listener here. OnClickNext is public and is not wired up in
        // this class.
        m_skipButton.onClick.AddListener(OnClickSkip);
    }

    public void Init(List<TalkStruct> talk, UnityAction onFinishTalk)
    {
        m_talk = talk;
        m_onFinishTalk = onFinishTalk;
        m_index = 0;
        m_visualObject.SetActive(true);
        m_nextButton.SetActive(false);

        Show();
    }

    void Show()
    {
        // Once the index passes the last entry, for example after entry 2 of a 3-entry list has
        // been shown, the next call finishes the talk. An empty list finishes on the first call,
        // from Init.
        if (m_talk.Count <= m_index)
        {
            FinishTalk();
        }
        else
        {
            ShowTalk(m_talk[m_index]);
            m_index++;
        }
    }

    public void Close()
    {
        m_visualObject.SetActive(false);
    }

    void FinishTalk()
    {
        Debug.Log("FinishTalk");
        Close();
        if (m_onFinishTalk != null)
        {
            m_onFinishTalk();
        }
    }

    void ShowTalk(TalkStruct talk)
    {
        // A sprite name of "-1" hides that portrait for this entry.
        if (talk.m_characterspriteleft == "-1")
        {
            m_character_left.enabled = false;
        }
        else
        {
            m_character_left.enabled = true;
            m_character_left.sprite = GetSprite(talk.m_characterspriteleft);
            m_character_left.SetNativeSize();
        }

        if (talk.m_characterspriteright == "-1")
        {
            m_character_right.enabled = false;
        }
        else
        {
            m_character_right.enabled = true;
            m_character_right.sprite = GetSprite(talk.m_characterspriteright);
            m_character_right.SetNativeSize();
        }

        SetTalker(talk);
        ShowText(talk);
    }

    void SetTalker(TalkStruct talk)
    {
        // The speaking side keeps full colour and its name is shown, while the other side is
        // dimmed. The text tail is mirrored with an x scale of -1 for the right side. Other
        // directions change none of these, so the previous entry's settings remain.
        switch (talk.m_talkdirection)
        {
            case PririRix.MDirection.Direction.Left:
                m_textTail.transform.localScale = new Vector3(1, 1, 1);
                m_character_left.color = m_normalColor;
                m_character_right.color = m_hideColor;
                SetTalkerName(talk.m_talkernameleft);
                break;
            case PririRix.MDirection.Direction.Right:
                m_textTail.transform.localScale = new Vector3(-1, 1, 1);
                m_character_left.color = m_hideColor;
                m_character_right.color = m_normalColor;
                SetTalkerName(talk.m_talkernameright);
                break;
        }
    }

    void ShowText(TalkStruct talk)
    {
        // A typing coroutine left from the previous entry is stopped, so two coroutines never
        // write the same text.
        if (m_typingCoroutine != null)
        {
            StopCoroutine(m_typingCoroutine);
            m_typingCoroutine = null;
        }
        switch (talk.m_anitype)
        {
            case TalkStruct.AniType.Normal:
                m_talkText.text = talk.m_text;
                m_nextButton.SetActive(true);
                break;
            case TalkStruct.AniType.Typing:
                m_typingCoroutine = StartCoroutine(Typing(talk.m_text, talk.m_typingtime));
                break;
            default:
                break;
        }
    }

    Coroutine m_typingCoroutine;
    IEnumerator Typing(string text, float typingTime)
    {
        m_isTyping = true;
        m_talkText.text = string.Empty;
        // Each character is appended and, while m_isTyping holds, followed by a wait of typingTime
        // seconds. If Next clears the flag partway through, the remaining characters are appended
        // without waiting once the current wait ends. For example, with "Hello" cleared after
        // "He", the "llo" appears at once.
        foreach (char item in text.ToCharArray())
        {
            m_talkText.text += item;
            if (m_isTyping)
            {
                yield return new WaitForSeconds(typingTime);
            }
        }

        m_isTyping = false;
        m_nextButton.SetActive(true);
    }

    public void OnClickSkip()
    {
        SoundManager.Instance.PlaySound("ef_002");

        FinishTalk();
    }

    public void OnClickNext()
    {
        SoundManager.Instance.PlaySound("ef_001");

        // A press during typing only completes the current line. The following press advances to
        // the next entry.
        if (true == m_isTyping)
        {
            m_isTyping = false;
            return;
        }

        Show();
    }

    public Dictionary<int, Sprite> m_characterSprite = new Dictionary<int, Sprite>();
    /// <summary>
    /// Multiplied into the portrait colour. The 0.45 grey dims the listener, and white leaves the
    /// speaker untinted.
    /// </summary>
    Color m_hideColor = new Color(0.45f, 0.45f, 0.45f, 1f);
    Color m_normalColor = new Color(1, 1, 1, 1);

    void SetTalkerName(string name)
    {
        if (name == "user")
        {
            // For "user", the name is taken from the growth master entry for the owner's id and
            // then set through the normal path.
            var controller = Galnetix.CharacterPuzzleGrowthMasterController.Get(MVP.Singleton<MVP.ModelManager>.Instance.CharactersPuzzleGrowthsMaster, MGameManager.Instance.m_owner.m_id, 0);
            SetTalkerName(controller.name);
        }
        else
        {
            m_nameText.text = name;
            ResizeBack();
        }
    }

    Sprite GetSprite(string characterName)
    {
        if (characterName == "user")
        {
            // "user" is replaced by the owner's id as text, so id 3 becomes "3", which maps to
            // User/3/Halfbody.
            return GetSprite(string.Format("{0}", MGameManager.Instance.m_owner.m_id));
        }
        else
        {
            int characterNameHash = characterName.GetHashCode();
            if (m_characterSprite.ContainsKey(characterNameHash) == false)
            {
                m_characterSprite.Add(characterNameHash, GalvaTor.Util.m_Instance.Get_Sprite(string.Format("Icon/{0}", GetSpriteTalkDialogImage(characterName))));
            }
            return m_characterSprite[characterNameHash];
        }
    }

    /// <summary>
    /// Horizontal padding added to the name text's preferred width, so a width of 120 plus 50 gives
    /// a 170-wide name background. The height is kept.
    /// </summary>
    public float marginX = 50;
    private void ResizeBack()
    {
        float width = m_nameText.preferredWidth + marginX;
        m_nameBack.rectTransform.sizeDelta = new Vector2(width, m_nameBack.rectTransform.sizeDelta.y);
    }

    string GetSpriteTalkDialogImage(string characterName)
    {
        // Names "1" to "8" map to User/<name>/Halfbody and "101" to "112" map to NPC/<name>. Any
        // other name falls back to User/1/Halfbody. The result is loaded under Icon/.
        switch (characterName)
        {
            case "1":
                return "User/1/Halfbody";
            case "2":
                return "User/2/Halfbody";
            case "3":
                return "User/3/Halfbody";
            case "4":
                return "User/4/Halfbody";
            case "5":
                return "User/5/Halfbody";
            case "6":
                return "User/6/Halfbody";
            case "7":
                return "User/7/Halfbody";
            case "8":
                return "User/8/Halfbody";

            case "101":
                return "NPC/101";
            case "102":
                return "NPC/102";
            case "103":
                return "NPC/103";
            case "104":
                return "NPC/104";
            case "105":
                return "NPC/105";
            case "106":
                return "NPC/106";
            case "107":
                return "NPC/107";
            case "108":
                return "NPC/108";
            case "109":
                return "NPC/109";
            case "110":
                return "NPC/110";
            case "111":
                return "NPC/111";
            case "112":
                return "NPC/112";

            default:
                return "User/1/Halfbody";
        }
    }
}
