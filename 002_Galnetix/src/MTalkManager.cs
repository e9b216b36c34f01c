/*
 * Hub that creates and pools the floating UI shown over spaces: hit numbers, talk bubbles, item
 * bubbles and emoticons. Each Show or Make method takes an object from its pool, or instantiates
 * the prefab when the pool gives null. It then hands the target to that object's own show method.
 * Objects return themselves through the Recycle methods once they hide.
 */
using UnityEngine;
public class MTalkManager : MonoBehaviour
{
    public MPool<MHitPoint> m_hitPointPool = new MPool<MHitPoint>(4);
    public MPool<MTalkSpeech> m_speechPool = new MPool<MTalkSpeech>(4);
    public MPool<MItemSpeech> m_itemSpeechPool = new MPool<MItemSpeech>(4);
    public MPool<MEmoticon> m_emoticonPool = new MPool<MEmoticon>(4);

    private static MTalkManager m_instance;

    public GameObject m_hitPointPrefab;
    public GameObject m_speechPrefab;
    public GameObject m_itemSpeechPrefab;
    public GameObject m_emoticonPrefab;

    /// <summary>
    /// The instance is set in the constructor, not in Awake, so the last constructed manager wins;
    /// OnDestroy clears it only if it is still this one.
    /// </summary>
    public MTalkManager ()
    {
        m_instance = this;
    }

    public static MTalkManager Instance { get { return m_instance; } }

    void OnDestroy ()
    {
        if (m_instance == this)
            m_instance = null;
    }


    /// <summary>
    /// Default display time is 1 second.
    /// </summary>
    public void ShowHitPoint(MSpace target, int damage, float time = 1f)
    {
        MHitPoint hitPoint = m_hitPointPool.Get();
        if (hitPoint == null)
        {
            hitPoint = Instantiate(m_hitPointPrefab, Vector3.zero, Quaternion.identity).GetComponent<MHitPoint>();
            // Only new instances are attached to the live game UI; pooled ones keep the parent
            // they already had.
            GameUIManager.Instance.AttachLiveGameUI(hitPoint.GetComponent<RectTransform>());
        }
        hitPoint.ShowMHitPoint(target, damage, time);
    }

    public void MakeSpeech(MSpace target,int textID,float time)
    {
        MTalkSpeech talkSpeech = m_speechPool.Get();
        if (talkSpeech == null)
        {
            talkSpeech = Instantiate(m_speechPrefab, Vector3.zero, Quaternion.identity).GetComponent<MTalkSpeech>();
            GameUIManager.Instance.AttachLiveGameUI(talkSpeech.GetComponent<RectTransform>());
        }

        talkSpeech.ShowTalkSpeech(target, textID, time);
    }

    public void ShowTakeItemSpeech(MPlayer target, int itemID, MSpeech.SpeechType speechType, int textID, float time)
    {
        // Item bubbles are shown only for the owning player; other players get nothing.
        if (MGameManager.Instance.IsOwner(target) == false)
        {
            return;
        }

        MItemSpeech talkSpeech = m_itemSpeechPool.Get();
        if (talkSpeech == null)
        {
            talkSpeech = Instantiate(m_itemSpeechPrefab, Vector3.zero, Quaternion.identity).GetComponent<MItemSpeech>();
            GameUIManager.Instance.AttachLiveGameUI(talkSpeech.GetComponent<RectTransform>());
        }

        talkSpeech.ShowItemSpeech(target, itemID, speechType, textID, time);
    }

    /// <summary>
    /// Emoticons are not attached to the UI, which fits MEmoticon placing itself in world space.
    /// </summary>
    public void MakeEmoticon(MSpace target, int emoticonID, float time)
    {
        MEmoticon emoticon = m_emoticonPool.Get();
        if (emoticon == null)
        {
            emoticon = Instantiate(m_emoticonPrefab, Vector3.zero, Quaternion.identity).GetComponent<MEmoticon>();
        }

        emoticon.ShowEmoticon(target, emoticonID, time);
    }

    /// <summary>
    /// The Recycle methods only re-pool; each object has already hidden itself before calling them.
    /// </summary>
    public void RecycleHitPoint(MHitPoint hitPoint)
    {
        m_hitPointPool.Add(hitPoint);
    }

    public void RecycleSpeech(MTalkSpeech speech)
    {
        m_speechPool.Add(speech);
    }

    public void RecycleEmoticon(MEmoticon emoticon)
    {
        m_emoticonPool.Add(emoticon);
    }

    public void RecycleItemSpeech(MItemSpeech itemSpeech)
    {
        m_itemSpeechPool.Add(itemSpeech);
    }
}
