/*
 * Talk bubble built on MSpeech. It loads text from the game data by ID and sizes the background to
 * the text plus margins. Each frame it follows the space's speech position in UI coordinates.
 * After the given time it recycles and reports completion to MScriptManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MTalkSpeech : MSpeech {

    public int m_textID;
    public Image m_background;
    public Text m_text;
    public RectTransform m_textRectTransform;

    /// <summary>
    /// Added to the text's preferred size: 200×40 text with 50 margins gives a 250×90 background.
    /// </summary>
    public float marginX = 50;
    public float marginY = 50;

    public void ShowTalkSpeech(MSpace space, int textID, float time)
    {
        // Talk has the top rank, so this fails only on a dead space; it can replace any bubble.
        if(IsCanShow(space,SpeechType.Talk) == false)
        {
            Recycle();
            return;
        }

        m_space = space;
        m_speechType = SpeechType.Talk;
        m_space.m_speech = this;

        m_textID = textID;

        // Text comes from the speech data table entry at textID.
        m_text.text = GalvaTor.ManagerData.m_Instance.m_Data.m_Speech[textID].content;

        // Sized before activation so the first visible frame already fits the text.
        ResizeBack();
        // The timer is cancelled first, so a stale timer from an earlier showing cannot end a
        // reused bubble early.
        CancelInvoke("Recycle");
        Invoke("Recycle", time);

        FollowTarget();
        m_gameObject.SetActive(true);
    }

    public override void Recycle()
    {
        // Active check makes repeat calls no-ops, so pooling and the script notice happen once per
        // showing.
        if (m_gameObject.activeSelf == false)
            return;

        m_gameObject.SetActive(false);

        if(m_space != null)
        {
            if (m_space.m_speech == this)
                m_space.m_speech = null;
        }

        // Notifies MScriptManager before re-pooling.
        MScriptManager.Instance.ScriptSpaceSpeechComplete(this);
        MTalkManager.Instance.RecycleSpeech(this);
    }

    // Update is called once per frame
    void Update () {
        FollowTarget();
        // Resized every frame so the background follows any change in text layout.
        ResizeBack();
    }

    void FollowTarget()
    {
        if (m_space == null || m_space.m_alive == false)
        {
            Recycle();
            return;
        }

        Vector3 vec3 = MGameManager.Instance.GetUIPosition(m_space.m_speechPosition);
        vec3.z = 0;

        transform.position = vec3;
    }

    void ResizeBack()
    {
        float width = m_text.preferredWidth;
        float height = m_text.preferredHeight;

        float w = width + marginX;
        float h = height + marginY;

        m_background.rectTransform.sizeDelta = new Vector2(w, h);
    }
}
