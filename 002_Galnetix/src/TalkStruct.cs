/*
 * Plain data for one dialogue line, read by TalkDialog: the left and right portrait ids and names,
 * which side speaks, the text, and whether it appears at once or typed.
 */
using UnityEngine;

public class TalkStruct
{
    public string m_characterspriteleft;
    public string m_talkernameleft;
    public string m_characterspriteright;
    public string m_talkernameright;
    public PririRix.MDirection.Direction m_talkdirection;
    public string m_text;
    public AniType m_anitype;
    /// <summary>
    /// Seconds between typed characters, read only for AniType.Typing lines.
    /// </summary>
    public float m_typingtime;

    public TalkStruct(string characterSpriteLeft, string nameLeft, string characterSpriteRight, string nameRight, PririRix.MDirection.Direction talkDirection, string text, AniType aniType, float typingTime)
    {
        m_characterspriteleft = characterSpriteLeft;
        m_talkernameleft = nameLeft;
        m_characterspriteright = characterSpriteRight;
        m_talkernameright = nameRight;
        m_talkdirection = talkDirection;
        m_text = text;
        m_anitype = aniType;
        m_typingtime = typingTime;
    }


    public enum AniType
    {
        Normal,
        Typing,
    }
}
