/*
 * Base for speech bubbles attached to an MSpace. It caches the GameObject and stores the space and
 * bubble kind. It also decides whether a new bubble may replace the one already shown.
 */
using UnityEngine;

public class MSpeech : MonoBehaviour
{
    /// <summary>
    /// Declaration order is the priority: ItemTake 0 &lt; ItemUse 1 &lt; Talk 2.
    /// </summary>
    public enum SpeechType
    {
        ItemTake=0,
        ItemUse,
        Talk,
    }

    private GameObject _gameObject;
    public GameObject m_gameObject
    {
        get
        {
            if (_gameObject == null)
            {
                _gameObject = this.gameObject;
            }

            return _gameObject;
        }
    }

    private MSpace _space;
    public MSpace m_space
    {
        get
        {
            return _space;
        }
        set
        {
            _space = value;
        }
    }

    [HideInInspector]
    public SpeechType m_speechType = SpeechType.Talk;

    /// <summary>
    /// Example: current Talk, new ItemTake gives false; current ItemTake, new Talk gives true;
    /// equal kinds give true, so a bubble can replace one of its own kind.
    /// </summary>
    public bool IsCanShow(MSpace space,SpeechType speechType)
    {
        if (space.m_alive == false)
            return false;

        if (space.m_speech != null && space.m_speech.m_speechType > speechType)
            return false;

        return true;
    }

    /// <summary>
    /// Does nothing here; the bubble subclasses override it to hide and pool themselves.
    /// </summary>
    public virtual void Recycle()
    {
    }

}
