/*
 * Plays a scripted conversation line by line. Init stores the TalkStruct list and a finish
 * callback, resets the cursor and shows the first line. Show either displays the entry at m_index
 * and advances the cursor, or, past the end, hides the dialog and calls the callback. Each line
 * sets both portraits, highlights the speaker, sizes the name plate and prints the text at once or
 * letter by letter. The next button either completes a line still being typed or advances, and
 * skip ends the whole conversation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TalkDialog : MonoBehaviour
{
    List<TalkStruct> m_talk = new List<TalkStruct>();
    int m_index = 0;

    public float marginX = 50;

    public delegate void OnFinishTalk();
    public OnFinishTalk m_onFinishTalk;

    public GameObject m_visualObject;
    public Button m_skipButton;
    public GameObject m_nextButton;
    public GameObject m_textTail;
    public Image m_character_left;
    public Image m_character_right;
    public Image m_nameBack;
    public Text m_nameText;
    public Text m_talkText;

    /// <summary>
    /// Caches loaded portraits keyed by the string hash code of the character id, so each portrait
    /// is loaded once per dialog object.
    /// </summary>
    public Dictionary<int, Sprite> m_characterSprite = new Dictionary<int, Sprite>();

    /// <summary>
    /// Tint for the portrait of the side that is not speaking.
    /// </summary>
    private Color m_hideColor = new Color(0.45f, 0.45f, 0.45f, 1f);
    private Color m_normalColor = new Color(1f, 1f, 1f, 1f);

    void Awake()
    {
        m_skipButton.onClick.AddListener(OnClickSkip);
    }

    public void Init(List<TalkStruct> talk, OnFinishTalk onFinishTalk)
    {
        m_talk = talk;
        m_onFinishTalk = onFinishTalk;
        m_index = 0;
        m_visualObject.SetActive(true);
        // The next button is hidden only here; after later lines it stays active, and OnClickNext
        // decides whether a click completes typing or advances.
        m_nextButton.SetActive(false);
        Show();
    }

    void Show()
    {
        // m_index points at the next line to show, so an empty list finishes on the first call.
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

    void FinishTalk()
    {
        Debug.Log("FinishTalk");
        m_visualObject.SetActive(false);
        if (m_onFinishTalk != null)
            m_onFinishTalk();
    }


    /// <summary>
    /// A sprite id of "-1" hides that portrait; any other id is loaded through GetSprite and shown
    /// at native size.
    /// </summary>
    void ShowTalk(TalkStruct talk)
    {
        //캐릭터 스프라이트 보이고 숨기기
        if (talk.m_characterspriteleft == "-1")
            m_character_left.enabled = false;
        else
        {
            m_character_left.enabled = true;
            m_character_left.sprite = GetSprite(talk.m_characterspriteleft);
            m_character_left.SetNativeSize();
        }

        if (talk.m_characterspriteright == "-1")
            m_character_right.enabled = false;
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
        // Left keeps the tail at normal scale and dims the right portrait, while Right mirrors the
        // tail with x scale -1 and dims the left. Any other direction changes nothing, leaving the
        // previous tint and name.
        switch (talk.m_talkdirection)
        {
            //왼쪽에서 말하는 타입
            case PririRix.MDirection.Direction.Left:
                {
                    m_textTail.transform.localScale = new Vector3(1, 1, 1);
                    m_character_left.color = m_normalColor;
                    m_character_right.color = m_hideColor;
                    SetTalkerName(talk.m_talkernameleft);
                }
                break;
            case PririRix.MDirection.Direction.Right:
                {
                    m_textTail.transform.localScale = new Vector3(-1, 1, 1);
                    m_character_left.color = m_hideColor;
                    m_character_right.color = m_normalColor;
                    SetTalkerName(talk.m_talkernameright);
                }
                break;
        }
    }

    void ShowText(TalkStruct talk)
    {
        if (m_typingCoroutine != null)
        {
            StopCoroutine(m_typingCoroutine);
            m_typingCoroutine = null;
        }
        // A Normal line sets the text and enables next at once; a Typing line leaves both to the
        // coroutine.
        switch (talk.m_anitype)
        {
            case TalkStruct.AniType.Normal:
                m_talkText.text = talk.m_text;
                m_nextButton.SetActive(true);
                break;
            case TalkStruct.AniType.Typing:
                m_typingCoroutine = StartCoroutine(Typing(talk.m_text, talk.m_typingtime));
                break;
        }
    }


    bool m_isTyping;
    Coroutine m_typingCoroutine;
    IEnumerator Typing(string text, float typingTime)
    {
        // When OnClickNext clears m_isTyping, the waits stop, so the remaining characters are
        // appended in the same frame and the line completes at once.
        m_isTyping = true;
        m_talkText.text = string.Empty;

        char[] chars = text.ToCharArray();
        foreach (char s in chars)
        {
            m_talkText.text += s;
            // Each line's typing starts a new coroutine; the previous one is stopped first so
            // only one writes to the text.
            if (m_isTyping)
            {
                yield return new WaitForSeconds(typingTime);
            }
        }

        m_isTyping = false;
        // The next button appears only after the last character is written.
        m_nextButton.SetActive(true);
    }

    /// <summary>
    /// Ends the conversation at once, calling the same finish callback as reaching the last line.
    /// </summary>
    public void OnClickSkip()
    {
        SoundManager.Instance.PlaySound("ef_002");
        FinishTalk();
    }

    /// <summary>
    /// A click while typing only completes the current line; a second click then advances.
    /// </summary>
    public void OnClickNext()
    {
        SoundManager.Instance.PlaySound("ef_001");
        //타이핑이 끝나고 넘어갈 수 있음.
        if (!m_isTyping)
            Show();
        else
            m_isTyping = false;
    }

    void SetTalkerName(string name)
    {
        // "user" is replaced by the name of the character looked up by the owner's id in the
        // puzzle growth master data, and that name is then set through the normal branch.
        if (name == "user")
        {
            SetTalkerName(Galnetix.CharacterPuzzleGrowthMasterController.Get(MVP.ModelManager.Instance.CharactersPuzzleGrowthsMaster, MGameManager.Instance.m_owner.m_id, 0).name);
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
            // "user" becomes the owner id as a string, so owner 3 loads Icon/User/3/Halfbody.
            return GetSprite(string.Format("{0}", MGameManager.Instance.m_owner.m_id));
        }
        else
        {
            int chacterHashCode = characterName.GetHashCode();
            if (!m_characterSprite.ContainsKey(chacterHashCode))
            {
                m_characterSprite.Add(chacterHashCode, GalvaTor.Util.m_Instance.Get_Sprite(string.Format("Icon/{0}", GetSpriteTalkDialogImage(characterName))));
            }
            return m_characterSprite[chacterHashCode];
        }
    }

    void ResizeBack()
    {
        float width = m_nameText.preferredWidth;
        // Keeps the height and sets the width to the name's preferred width plus marginX: text 120
        // wide gives 170.
        m_nameBack.rectTransform.sizeDelta = new Vector2(width + marginX, m_nameBack.rectTransform.sizeDelta.y);
    }

    string GetSpriteTalkDialogImage(string characterName)
    {
        // Ids 1 to 8 map to User half-body images and 101 to 112 to NPC images; anything else
        // falls back to User/1/Halfbody.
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
        }
        return "User/1/Halfbody";
    }
}
