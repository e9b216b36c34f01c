/*
 * Item pickup/use bubble built on MSpeech. It shows an item icon and text in one of two layouts,
 * chosen by the item's m_type, and plays the matching "Type" animator state. IsCanShow applies the
 * bubble priority rules. An Invoke timer recycles the bubble, and each frame it follows the
 * space's speech position in UI coordinates.
 */
using UnityEngine;
using UnityEngine.UI;

public class MItemSpeech : MSpeech
{
    public Animator m_animator;

    public Image m_type2icon;
    public Text m_type2Text;

    public Image m_type1Icon;
    public Text m_type1IText;


    public void ShowItemSpeech(MSpace space, int itemID, SpeechType speechType, int textID, float time)
    {
        if (IsCanShow(space, speechType) == false)
        {
            Recycle();
            return;
        }

        // Claims the space's speech slot, displacing the lower- or equal-ranked bubble that
        // IsCanShow allowed.
        m_space = space;
        m_speechType = speechType;
        m_space.m_speech = this;

        StructItemSpeech itemSpeech = MItemManager.Instance.GetItemInfo(itemID);

        string speech = string.Empty;
        // ItemTake uses the item's m_take text and ItemUse its m_use; Talk matches no case and
        // leaves the text empty.
        switch (speechType)
        {
            case SpeechType.ItemTake:
                speech = itemSpeech.m_take;
                break;
            case SpeechType.ItemUse:
                speech = itemSpeech.m_use;
                break;
        }

        // Type 1 and type 2 fill separate widgets; any other type fills neither but still plays
        // "Type{n}".
        if (itemSpeech.m_type == 1)
        {
            m_type1Icon.sprite = ObjectManager.Instance.GetItemSprite(itemID);
            m_type1IText.text = speech;
        }
        else if (itemSpeech.m_type == 2)
        {
            m_type2icon.sprite = ObjectManager.Instance.GetItemSprite(itemID);
            m_type2Text.text = speech;
        }

        // Clears any Recycle still pending from an earlier showing of this pooled instance before
        // scheduling a new one.
        CancelInvoke();
        Invoke("Recycle", time);

        FollowTarget();
        m_gameObject.SetActive(true);

        // Restarts the layout animation from normalized time 0 on layer 0, even when the same
        // state is already playing.
        m_animator.Play(string.Format("Type{0}", itemSpeech.m_type),0,0);
    }

    public override void Recycle()
    {
        // The active check turns repeat calls into no-ops, so one bubble is not added to the pool
        // twice.
        if (m_gameObject.activeSelf == false)
            return;

        // The animator is reset to the idle state before hiding, so the next showing starts clean.
        m_animator.Play("ItemTakeIdle",0,0);
        m_gameObject.SetActive(false);

        if (m_space != null)
        {
            if (m_space.m_speech == this)
                m_space.m_speech = null;
        }

        MTalkManager.Instance.RecycleItemSpeech(this);
    }

    // Update is called once per frame
    void Update()
    {
        FollowTarget();
    }

    void FollowTarget()
    {
        // Recycles when the space is gone or dead.
        if (m_space == null || m_space.m_alive == false)
        {
            Recycle();
            return;
        }

        Vector3 vec3 = MGameManager.Instance.GetUIPosition(m_space.m_speechPosition);
        vec3.z = 0;

        transform.position = vec3;
    }
}
