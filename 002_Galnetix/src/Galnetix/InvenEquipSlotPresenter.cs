/*
 * Draws the four equipment slots (bubble, hat, wing, sha) for one character and opens an item info
 * popup when an equipped slot is clicked. The character is the one whose id a
 * CharacterStandPresenter holds, looked up in the GROUND layer and then the MODAL_WINDOW layer,
 * and it falls back to the active character when the id matches no record. On layout open, one
 * subscription per slot redraws that slot through EquipItem or ClearItem, and the slot buttons are
 * wired to click coroutines. Check repeats the same lookup and redraws all four slots once from
 * their current values, without subscribing. _showCharacter is shared by all of these, so the
 * click handlers and Check act on whichever character was chosen last.
 */
using UnityEngine.UI;
using UniRx;
using MVP;

namespace Galnetix
{
    public class InvenEquipSlotPresenter : UIPresenter
    {
        #region Transform fields

        /// <summary>
        /// Each slot root ("BubbleSlot", "HatSlot", "WingSlot", "ShaSlot") has the same five parts,
        /// bound by TransformPath: the button, the item icon, the "+N" level label, the star
        /// container and the star image. The star image's width is set to show the class.
        /// </summary>
        [TransformPath(new string[] {
            "BubbleSlot"
        })]
        public UnityEngine.UI.Button bubbleButton;

        [TransformPath(new string[] {
            "BubbleSlot/ItemImage"
        })]
        public UnityEngine.UI.Image bubbleImage;

        [TransformPath(new string[] {
            "BubbleSlot/ReinforceLvLabel"
        })]
        public TMPro.TextMeshProUGUI bubbleReinforceLvLabel;

        [TransformPath(new string[] {
            "BubbleSlot/ItemClass"
        })]
        public UnityEngine.GameObject bubbleStarParent;

        [TransformPath(new string[] {
            "BubbleSlot/ItemClass/StarImage"
        })]
        public UnityEngine.RectTransform bubbleStarObject;

        [TransformPath(new string[] {
            "HatSlot"
        })]
        public UnityEngine.UI.Button hatButton;

        [TransformPath(new string[] {
            "HatSlot/ItemImage"
        })]
        public UnityEngine.UI.Image hatImage;

        [TransformPath(new string[] {
            "HatSlot/ReinforceLvLabel"
        })]
        public TMPro.TextMeshProUGUI hatReinforceLvLabel;

        [TransformPath(new string[] {
            "HatSlot/ItemClass"
        })]
        public UnityEngine.GameObject hatStarParent;

        [TransformPath(new string[] {
            "HatSlot/ItemClass/StarImage"
        })]
        public UnityEngine.RectTransform hatStarObject;

        [TransformPath(new string[] {
            "WingSlot"
        })]
        public UnityEngine.UI.Button wingButton;

        [TransformPath(new string[] {
            "WingSlot/ItemImage"
        })]
        public UnityEngine.UI.Image wingImage;

        [TransformPath(new string[] {
            "WingSlot/ReinforceLvLabel"
        })]
        public TMPro.TextMeshProUGUI wingReinforceLvLabel;

        [TransformPath(new string[] {
            "WingSlot/ItemClass"
        })]
        public UnityEngine.GameObject wingStarParent;

        [TransformPath(new string[] {
            "WingSlot/ItemClass/StarImage"
        })]
        public UnityEngine.RectTransform wingStarObject;

        [TransformPath(new string[] {
            "ShaSlot"
        })]
        public UnityEngine.UI.Button shaButton;

        [TransformPath(new string[] {
            "ShaSlot/ItemImage"
        })]
        public UnityEngine.UI.Image shaImage;

        [TransformPath(new string[] {
            "ShaSlot/ReinforceLvLabel"
        })]
        public TMPro.TextMeshProUGUI shaReinforceLvLabel;

        [TransformPath(new string[] {
            "ShaSlot/ItemClass"
        })]
        public UnityEngine.GameObject shaStarParent;

        [TransformPath(new string[] {
            "ShaSlot/ItemClass/StarImage"
        })]
        public UnityEngine.RectTransform shaStarObject;
        #endregion

        /// <summary>
        /// Chosen in OnLayoutBeforeOpen and again in Check. It is left unchanged when neither layer
        /// has a CharacterStandPresenter, so it may still hold a character from an earlier open.
        /// </summary>
        private ixtaro.ReactivePbCharacter _showCharacter;

        public InvenEquipSlotPresenter()
        {

        }
        #region MonoBehaviour
        /// <summary>
        /// The per-slot subscriptions are tied to the layout with DisposeLayoutWith, so they end
        /// with it. The base open coroutine runs only after the bindings and button handlers are in
        /// place.
        /// </summary>
        public override System.Collections.IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // The GROUND layer is tried first. MODAL_WINDOW is tried only when GROUND has no
            // CharacterStandPresenter.
            CharacterStandPresenter _standPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND);

            if (_standPresenter == null)
                _standPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);

            if (_standPresenter != null)
            {
                // If no record in CharacterStatusRecords matches showCharacterId, the next step
                // uses the model's active character instead.
                _showCharacter = ixtaro.ReactivePbCharacterController.GetByCharacterId(
                     Singleton<ModelManager>.Instance.CharacterStatusRecords,
                     _standPresenter.showCharacterId.Value);

                if (_showCharacter == null)
                    _showCharacter = Singleton<ModelManager>.Instance.ActiveCharacter.Value;
            }

            // An item counts as equipped only when it is non-null and its item_idx is above 0;
            // otherwise the bubble slot is cleared. EquipItem picks the slot from the item's
            // master type, not from the stream it came from.
            ixtaro.ReactivePbCharacterController
                .ObserveBubbleItem(_showCharacter)
                .Subscribe(_item =>
                {
                    if (_item != null)
                    {
                        if (_item.item_idx > 0)
                            EquipItem(_item);
                        else
                            ClearItem(ItemType.bubble);
                    }
                    else
                        ClearItem(ItemType.bubble);
                })
                .DisposeLayoutWith(this);

            // Same equipped/cleared rule as the bubble stream, applied to the hat slot.
            ixtaro.ReactivePbCharacterController
                .ObserveHatItem(_showCharacter)
                .Subscribe(_item =>
                {
                    if (_item != null)
                    {
                        if(_item.item_idx > 0)
                            EquipItem(_item);
                        else
                            ClearItem(ItemType.hat);
                    }
                    else
                        ClearItem(ItemType.hat);
                })
                .DisposeLayoutWith(this);

            // Same rule, applied to the wing slot.
            ixtaro.ReactivePbCharacterController
                .ObserveWingItem(_showCharacter)
                .Subscribe(_item =>
                {
                    if (_item != null)
                    {
                        if (_item.item_idx > 0)
                            EquipItem(_item);
                        else
                            ClearItem(ItemType.wing);
                    }
                    else
                        ClearItem(ItemType.wing);
                })
                .DisposeLayoutWith(this);

            // Same rule, applied to the sha slot, with the item fed by ObserveShashashaItem.
            ixtaro.ReactivePbCharacterController
                .ObserveShashashaItem(_showCharacter)
                .Subscribe(_item =>
                {
                    if (_item != null)
                    {
                        if (_item.item_idx > 0)
                            EquipItem(_item);
                        else
                            ClearItem(ItemType.sha);
                    }
                    else
                        ClearItem(ItemType.sha);
                })
                .DisposeLayoutWith(this);

            // Each button runs its slot's coroutine on click. Each handler checks the slot's
            // current item itself before it opens anything.
            this.AddOnClickCoroutine(bubbleButton, _onClickBubbleSlot);
            this.AddOnClickCoroutine(hatButton, _onClickHatSlot);
            this.AddOnClickCoroutine(wingButton, _onClickWingSlot);
            this.AddOnClickCoroutine(shaButton, _onClickShaSlot);

            // The base class's open coroutine is started through UniRx's MainThreadDispatcher, and
            // this method waits for it to finish.
            yield return UniRx.MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }

        /// <summary>
        /// Redraws all four slots once from the current values, using the same character lookup and
        /// the same equipped rule as OnLayoutBeforeOpen, without subscribing.
        /// </summary>
        public void Check()
        {
            CharacterStandPresenter _standPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND);

            if (_standPresenter == null)
                _standPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);

            if (_standPresenter != null)
            {
                _showCharacter = ixtaro.ReactivePbCharacterController.GetByCharacterId(
                     Singleton<ModelManager>.Instance.CharacterStatusRecords,
                     _standPresenter.showCharacterId.Value);

                if (_showCharacter == null)
                    _showCharacter = Singleton<ModelManager>.Instance.ActiveCharacter.Value;
            }

            // These reads need _showCharacter to be non-null. It is set either by the lookup just
            // above or by an earlier open.
            var bubble = _showCharacter.bubble.Value;
            var hat = _showCharacter.hat.Value;
            var wing = _showCharacter.wing.Value;
            var sha = _showCharacter.sha.Value;

            if (bubble != null)
            {
                if (bubble.item_idx > 0)
                    EquipItem(bubble);
                else
                    ClearItem(ItemType.bubble);
            }
            else
                ClearItem(ItemType.bubble);


            if (hat != null)
            {
                if (hat.item_idx > 0)
                    EquipItem(hat);
                else
                    ClearItem(ItemType.hat);
            }
            else
                ClearItem(ItemType.hat);


            if (wing != null)
            {
                if (wing.item_idx > 0)
                    EquipItem(wing);
                else
                    ClearItem(ItemType.wing);
            }
            else
                ClearItem(ItemType.wing);


            if (sha != null)
            {
                if (sha.item_idx > 0)
                    EquipItem(sha);
                else
                    ClearItem(ItemType.sha);
            }
            else
                ClearItem(ItemType.sha);
        }

        /// <summary>
        /// The slot is chosen by the master record's type_enum, and a type outside the four slot
        /// types changes nothing. For example, an item with item_level 3 and class_id 4 gets its
        /// icon shown, the label "+3" and a star strip 128 wide.
        /// </summary>
        public void EquipItem(ixtaro.ReactivePbItem _item)
        {
            if (_item == null)
                return;

            // type_enum is read from the item's master record, so EquipItem needs GetMaster to
            // return one.
            var master = ixtaro.ReactivePbItemController.GetMaster(_item);

            switch (master.type_enum)
            {
                case ItemType.bubble:
                    bubbleImage.gameObject.SetActive(true);
                    bubbleImage.sprite = MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(_item.item_id);

                    // The label is shown only for level 1 and up, and hidden at level 0 or below.
                    // activeSelf is checked first so SetActive is called only when the state
                    // actually changes.
                    if (_item.item_level.Value > 0)
                    {
                        if(!bubbleReinforceLvLabel.gameObject.activeSelf)
                            bubbleReinforceLvLabel.gameObject.SetActive(true);

                        bubbleReinforceLvLabel.text = string.Format("+{0}", _item.item_level.Value);
                    }
                    else if(bubbleReinforceLvLabel.gameObject.activeSelf)
                        bubbleReinforceLvLabel.gameObject.SetActive(false);

                    if (_item.class_id > 0)
                    {
                        if (!bubbleStarParent.activeSelf)
                            bubbleStarParent.SetActive(true);

                        // The width is 32 per class step and the height is kept. For example,
                        // class_id 2 gives a width of 64, so the strip shows that many stars when
                        // each star is 32 wide.
                        bubbleStarObject.sizeDelta = new UnityEngine.Vector2(32 * _item.class_id, bubbleStarObject.sizeDelta.y);
                    }
                    else if (bubbleStarParent.activeSelf)
                        bubbleStarParent.SetActive(false);
                    break;
                case ItemType.hat:
                    // Same steps as the bubble case, using the hat widgets.
                    hatImage.gameObject.SetActive(true);
                    hatImage.sprite = MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(_item.item_id);

                    if (_item.item_level.Value > 0)
                    {
                        if (!hatReinforceLvLabel.gameObject.activeSelf)
                            hatReinforceLvLabel.gameObject.SetActive(true);

                        hatReinforceLvLabel.text = string.Format("+{0}", _item.item_level.Value);
                    }
                    else if (hatReinforceLvLabel.gameObject.activeSelf)
                        hatReinforceLvLabel.gameObject.SetActive(false);

                    if (_item.class_id > 0)
                    {
                        if (!hatStarParent.activeSelf)
                            hatStarParent.SetActive(true);

                        hatStarObject.sizeDelta = new UnityEngine.Vector2(32 * _item.class_id, hatStarObject.sizeDelta.y);
                    }
                    else if (hatStarParent.activeSelf)
                        hatStarParent.SetActive(false);
                    break;
                case ItemType.wing:
                    // Same steps, using the wing widgets.
                    wingImage.gameObject.SetActive(true);
                    wingImage.sprite = MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(_item.item_id);

                    if (_item.item_level.Value > 0)
                    {
                        if (!wingReinforceLvLabel.gameObject.activeSelf)
                            wingReinforceLvLabel.gameObject.SetActive(true);

                        wingReinforceLvLabel.text = string.Format("+{0}", _item.item_level.Value);
                    }
                    else if (wingReinforceLvLabel.gameObject.activeSelf)
                        wingReinforceLvLabel.gameObject.SetActive(false);

                    if (_item.class_id > 0)
                    {
                        if (!wingStarParent.gameObject.activeSelf)
                            wingStarParent.SetActive(true);

                        wingStarObject.sizeDelta = new UnityEngine.Vector2(32 * _item.class_id, wingStarObject.sizeDelta.y);
                    }
                    else if (wingStarParent.gameObject.activeSelf)
                        wingStarParent.SetActive(false);
                    break;
                case ItemType.sha:
                    // Same steps, using the sha widgets. Unlike the inventory cell, this slot does
                    // show a "+N" label for sha items.
                    shaImage.gameObject.SetActive(true);
                    shaImage.sprite = MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(_item.item_id);

                    if (_item.item_level.Value > 0)
                    {
                        if (!shaReinforceLvLabel.gameObject.activeSelf)
                            shaReinforceLvLabel.gameObject.SetActive(true);

                        shaReinforceLvLabel.text = string.Format("+{0}", _item.item_level.Value);
                    }
                    else if (shaReinforceLvLabel.gameObject.activeSelf)
                        shaReinforceLvLabel.gameObject.SetActive(false);

                    if (_item.class_id > 0)
                    {
                        if (!shaStarParent.activeSelf)
                            shaStarParent.SetActive(true);

                        shaStarObject.sizeDelta = new UnityEngine.Vector2(32 * _item.class_id, shaStarObject.sizeDelta.y);
                    }
                    else if (shaStarParent.activeSelf)
                        shaStarParent.SetActive(false);
                    break;
            }
        }


        /// <summary>
        /// Hides the icon, the "+N" label and the stars of one slot.
        /// </summary>
        public void ClearItem(ItemType _type)
        {
            // Hides the slot's widgets without checking their current state. Any type other than
            // the four slot types does nothing.
            switch (_type)
            {
                case ItemType.bubble:
                    bubbleImage.gameObject.SetActive(false);
                    bubbleReinforceLvLabel.gameObject.SetActive(false);
                    bubbleStarParent.SetActive(false);
                    break;
                case ItemType.hat:
                    hatImage.gameObject.SetActive(false);
                    hatReinforceLvLabel.gameObject.SetActive(false);
                    hatStarParent.SetActive(false);
                    break;
                case ItemType.wing:
                    wingImage.gameObject.SetActive(false);
                    wingReinforceLvLabel.gameObject.SetActive(false);
                    wingStarParent.SetActive(false);
                    break;
                case ItemType.sha:
                    shaImage.gameObject.SetActive(false);
                    shaReinforceLvLabel.gameObject.SetActive(false);
                    shaStarParent.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Opens the info popup only when all of these hold: the slot has an item, the character
        /// record's bubble index is non-zero, the item's item_idx is non-zero, and the two indexes
        /// are equal. The record is fetched again from CharacterStatusRecords by char_slot, so the
        /// check uses the stored record and not only the displayed item.
        /// </summary>
        System.Collections.IEnumerator _onClickBubbleSlot()
        {
            var _item = _showCharacter.bubble.Value;

            if (_item == null)
                yield break;

            // The current bubble index is read from the record found by char_slot in
            // CharacterStatusRecords.
            int _idx = ixtaro.ReactivePbCharacterController.GetBubbleItemIndex(
                    ixtaro.ReactivePbCharacterController.Get(
                    Singleton<MVP.ModelManager>.Instance.CharacterStatusRecords,
                    _showCharacter.char_slot.Value));

            if (_idx == 0)
                yield break;

            if (_item.item_idx == 0)
                yield break;

            // If the displayed item's item_idx does not match the record's index, nothing happens
            // and no sound plays.
            if (_idx != _item.item_idx)
                yield break;

            // The sound plays only after all checks pass.
            SoundManager.Instance.PlaySound("ef_001");

            // MODAL_WINDOW is locked while the popup loads and receives the item through Init. It
            // is unlocked only after that coroutine finishes.
            MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
            yield return MonoSingleton<UIManager>.Instance.GetAsync<InvenItemInfoPopupPresenter>(UIManager.UILayer.MODAL_WINDOW)
                .Do(presenter => presenter.Init(_item))
                .StartAsCoroutine();
            MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
        }

        /// <summary>
        /// Same gating as the bubble handler, using GetHatItemIndex and the hat item.
        /// </summary>
        System.Collections.IEnumerator _onClickHatSlot()
        {
            var _item = _showCharacter.hat.Value;

            if (_item == null)
                yield break;

            int _idx = ixtaro.ReactivePbCharacterController.GetHatItemIndex(
                    ixtaro.ReactivePbCharacterController.Get(
                    Singleton<MVP.ModelManager>.Instance.CharacterStatusRecords,
                    _showCharacter.char_slot.Value));

            if (_idx == 0)
                yield break;

            if (_item.item_idx == 0)
                yield break;
            
            if (_idx != _item.item_idx)
                yield break;

            SoundManager.Instance.PlaySound("ef_001");

            MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
            yield return MonoSingleton<UIManager>.Instance.GetAsync<InvenItemInfoPopupPresenter>(UIManager.UILayer.MODAL_WINDOW)
                .Do(presenter => presenter.Init(_item))
                .StartAsCoroutine();
            MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
        }

        /// <summary>
        /// Same gating, using GetWingItemIndex and the wing item.
        /// </summary>
        System.Collections.IEnumerator _onClickWingSlot()
        {
            var _item = _showCharacter.wing.Value;

            if (_item == null)
                yield break;

            int _idx = ixtaro.ReactivePbCharacterController.GetWingItemIndex(
                    ixtaro.ReactivePbCharacterController.Get(
                    Singleton<MVP.ModelManager>.Instance.CharacterStatusRecords,
                    _showCharacter.char_slot.Value));

            if (_idx == 0)
                yield break;

            if (_item.item_idx == 0)
                yield break;

            if (_idx != _item.item_idx)
                yield break;

            SoundManager.Instance.PlaySound("ef_001");

            MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
            yield return MonoSingleton<UIManager>.Instance.GetAsync<InvenItemInfoPopupPresenter>(UIManager.UILayer.MODAL_WINDOW)
                .Do(presenter => presenter.Init(_item))
                .StartAsCoroutine();
            MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
        }

        /// <summary>
        /// Same gating, using GetShashashaItemIndex and the sha item.
        /// </summary>
        System.Collections.IEnumerator _onClickShaSlot()
        {
            var _item = _showCharacter.sha.Value;

            if (_item == null)
                yield break;

            int _idx = ixtaro.ReactivePbCharacterController.GetShashashaItemIndex(
                    ixtaro.ReactivePbCharacterController.Get(
                    Singleton<MVP.ModelManager>.Instance.CharacterStatusRecords,
                    _showCharacter.char_slot.Value));

            if (_idx == 0)
                yield break;

            if (_item.item_idx == 0)
                yield break;

            if (_idx != _item.item_idx)
                yield break;

            SoundManager.Instance.PlaySound("ef_001");

            MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
            yield return MonoSingleton<UIManager>.Instance.GetAsync<InvenItemInfoPopupPresenter>(UIManager.UILayer.MODAL_WINDOW)
                .Do(presenter => presenter.Init(_item))
                .StartAsCoroutine();
            MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
        }
        #endregion
    }
}
