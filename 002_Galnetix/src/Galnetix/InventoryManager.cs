/*
 * Tracks which inventory slot the player tapped and opens the matching popup for it. onClickSlot
 * locks the modal UI layer, then either rejects the tap or starts the _onClickSlot coroutine. That
 * coroutine compares the slot index with the user's inventory capacity to choose between the
 * slot-extend popup and the item-info popup. The coroutine must unlock the layer and clear
 * isOpeningSlot when it is done. The highlighted entity and its index are shared with ListRefresh,
 * which clears the selection from outside, and Check passes its call on to the two child
 * presenters.
 */
using UnityEngine;
using System.Collections;
using ixtaro;
using MVP;
using UniRx;
using Galnetix;

namespace Galnetix
{
    public class InventoryManager : MonoBehaviour {

        /// <summary>
        /// Found with FindObjectOfType the first time it is read and cached after that; if no
        /// instance is in the scene, it stays null and the search runs again on the next read.
        /// </summary>
        private static InventoryManager _instance;
        public static InventoryManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.FindObjectOfType<InventoryManager>();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Indexed by slot index in _onClickSlot, so it needs an entry at every index below
        /// capacity that can be tapped.
        /// </summary>
        private UniRx.ReactiveCollection<ixtaro.ReactivePbItem> _invenList;
        public UniRx.ReactiveCollection<ixtaro.ReactivePbItem> InvenList
        {
            get
            {
                return _invenList;
            }
            set
            {
                _invenList = value;
            }
        }
        public Sprite[] skillIconSprite;            
        public Sprite[] materialClassSprite;        
        public Sprite lockSprite;                   

        [TransformPath( new string[] { "EquipInfo" })]
        public InvenEquipInfoPresenter invenEquipInfoPresenter;                       
        [TransformPath(new string[] { "EquipSlot" })]
        public InvenEquipSlotPresenter invenEquipSlotPresenter;                       

        /// <summary>
        /// Set on every accepted tap and cleared only when the coroutine's popup flow ends.
        /// </summary>
        bool isOpeningSlot = false;                                       
        InvenItemEntityPresenter selectedEntity = null;               
        /// <summary>
        /// -1 means no slot is selected; BackupIdx shows this value unchanged.
        /// </summary>
        int selectedIndex = -1;                                        
        public int BackupIdx
        {
            get
            {
                return selectedIndex;
            }
        }
        public void onClickSlot(int _idx, InvenItemEntityPresenter _entity)                    
        {        
            // The layer is locked before the checks, so every exit has to unlock it: the early
            // return below does, and both branches of the coroutine do.
            MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
            // isOpeningSlot keeps a second tap from starting another coroutine while one is still
            // running.
            if (isOpeningSlot || _entity == null)
            {            
                MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
                return;
            }        
            isOpeningSlot = true;
            SoundManager.Instance.PlaySound("ef_001");
            MainThreadDispatcher.StartCoroutine(_onClickSlot(_idx, _entity));   
        }
        IEnumerator _onClickSlot(int _idx, InvenItemEntityPresenter _entity)
        {                           
            // Indices at or past capacity are locked slots: with a capacity of 50, a tap on index
            // 50 opens the extend popup, while a tap on index 49 opens item info.
            if (_idx >= Singleton<ModelManager>.Instance.UserStatusRecord.inventory_capacity.Value)                         
            {
                // Do runs when the popup is handed back, not when it closes, so the layer is
                // unlocked while the popup is showing; isOpeningSlot is cleared only after this
                // chain finishes.
                yield return MonoSingleton<UIManager>.Instance.GetAsync<InventorySlotPopUp>(UIManager.UILayer.MODAL_WINDOW)
                                    .Do(_=>MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW))
                                    .StartAsCoroutine();            
                isOpeningSlot = false;
            } else
            {                                  
                // Only one entity is outlined at a time: the old one is turned off before the new
                // one is turned on.
                if (selectedEntity != null)                                 
                    selectedEntity.OutLine = false;           
                _entity.OutLine = true;
                selectedEntity = _entity;
                selectedIndex = _idx;
                                          
                // The popup is filled with the item at this slot, and the chain waits until it
                // closes; the selection is kept unless the popup reports isRefresh.
                yield return MonoSingleton<UIManager>.Instance.GetAsync<InvenItemInfoPopupPresenter>(UIManager.UILayer.MODAL_WINDOW)
                                .Do(presenter => presenter.Init(_invenList[_idx]))
                                .WaitForClose()
                                .Do(presenter =>
                                    {
                                        if (presenter.isRefresh)       
                                        {
                                            if(_entity!=null)
                                            {
                                                _entity.OutLine = false;
                                                selectedEntity = null;
                                                selectedIndex = -1;
                                            }                                        
                                        }
                                        // Runs after the close, whatever isRefresh was, so the
                                        // layer and the busy flag are always released on this
                                        // path.
                                        MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
                                        isOpeningSlot = false;
                                    })
                                .StartAsCoroutine();
            }
        }
        /// <summary>
        /// Clears only the highlight and the index; isOpeningSlot is left alone, so a popup that is
        /// open still finishes its own cleanup.
        /// </summary>
        public void ListRefresh()                           
        {
            if (selectedEntity != null)                     
                selectedEntity.OutLine = false;
            selectedEntity = null;
            selectedIndex = -1;
        }

        
        public void Check()
        {
            invenEquipInfoPresenter.Check();
            invenEquipSlotPresenter.Check();
        }
    }
}
