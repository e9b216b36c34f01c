/*
 * Plays a treasure box opening and hands its items to the item window. OpenPopup stores the items,
 * titles and close callbacks, starts the animation for the box type, plays a sound and brings the
 * popup to the front. OnAnimationShowTreasure passes those stored values to UIManager's item
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.Events;
using Galnetix;

public class TreasurePresenter : UIPresenter
{
    [TransformPath("Item_Popup")]
    public Transform trans_ItemPopup;

    [TransformPath(".")]
    public Animator m_Animator;

    private GetItemPopupData[] _itemDataArray;
    private UnityAction _actionClosePopup;
    private string _titleText;
    private string _ribbonText;

    private RectTransform _RectTransform;
    /// <summary>
    /// Both properties fetch once on first access and reuse the cached reference.
    /// </summary>
    public RectTransform m_RectTransform
    {
        get { return _RectTransform ?? (_RectTransform = GetComponent<RectTransform>()); }
    }

    private Transform _ModalWindowRoot;
    public Transform m_ModalWindowRoot
    {
        get { return _ModalWindowRoot ?? (_ModalWindowRoot = UIManager.Instance.ModalWindowRoot); }
    }

    int _itemID;
    void Init()
    {
    }

    public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
    {
        yield return base.OnLayoutBeforeOpen(asInstant);
    }

    public void OpenPopup(TREASURE_BOX_TYPE _boxType, GetItemPopupData[] _itemData, UnityAction _actionClosePopup, string _titleText, string _ribbonText)
    {
        // Null or empty item data closes the popup right away and stores nothing.
        if (_itemData == null || _itemData.Length == 0)
        {
            this.Close();
            return;
        }

        if (null != _actionClosePopup)
            this._actionClosePopup += _actionClosePopup;

        _itemDataArray = _itemData;

        this._titleText = _titleText;
        this._ribbonText = _ribbonText;

        // Close is added after the caller's callback, so the callback runs first when the combined
        // delegate is invoked.
        this._actionClosePopup += Close;

        PlayAnimationType(_boxType);

        SoundManager.Instance.PlaySound("ef_017");

        m_RectTransform.SetAsLastSibling();
    }

    private void PlayAnimationType(TREASURE_BOX_TYPE _boxType)
    {
        // Only SLIVER_BOX and RED_BOX start an animation; any other box type plays none.
        switch (_boxType)
        {
            case TREASURE_BOX_TYPE.SLIVER_BOX:
                m_Animator.Play("ItemBoxOpen1");
                break;

            case TREASURE_BOX_TYPE.RED_BOX:
                m_Animator.Play("ItemBoxOpen2");
                break;
        }
    }

    private void OnAnimationShowTreasure()
    {
        UIManager.Instance.GetItemWindow(_itemDataArray, _actionClosePopup, _titleText, _ribbonText, GET_ITEM_SOUND_TYPE.TREASURE);
    }

    public void Close()
    {
        base.Close();
    }
}
