/*
 * Runs the card-reveal popup shown after a shop purchase. A caller passes the server's SCShopBuy
 * reply to SetCardIcon, which sizes the draw to the treasure count, skins the card backs gold or
 * silver and fills each hidden face through SetIcon. Init then staggers the backs into view with
 * CardDirect coroutines. Players reveal cards one at a time through CardOneOpen or all at once
 * through CardAllOpen, and once all are shown, retry and done appear. Retry confirms, re-sends the
 * purchase with id_back and redraws through SetCardIcon; done closes the popup and warns if any
 * item went to the mailbox.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

using System.Collections.Generic;
using System;
using UniRx;
using MVP;
using Galnetix;
using ixtaro;


namespace Galnetix
{
    public class EquipItemDirectPopUpPresenter : UIPresenter, MVP.ILayoutClosableHandler
    {
        /// <summary>
        /// Parallel arrays indexed by card slot: cardList holds the face-down backs with their open
        /// buttons, and cardDirectList holds the revealed faces.
        /// </summary>
        public GameObject[] cardList = new GameObject[10];
        public GameObject[] cardDirectList = new GameObject[10];
        /// <summary>
        /// Indexed by BtnType: one-shot, retry, done.
        /// </summary>
        public UnityEngine.UI.Button[] btnList = new UnityEngine.UI.Button[3];
        public Sprite[] spriteList = new Sprite[10];
        /// <summary>
        /// Three sprites per tier. Element 0 skins the back and the face's third layer; elements 1
        /// and 2 skin the face's second and first layers.
        /// </summary>
        public Sprite[] goldCardImageList = new Sprite[3];
        public Sprite[] silverCardImageList = new Sprite[3];
        /// <summary>
        /// Active slot count. SetCardIcon overwrites it with the reply's treasure count, which must
        /// not exceed the length of the slot arrays.
        /// </summary>
        public int cardMaxCount = 10;
    
        [I18NFixture("SHOP:ITEM_ONESHOT")]
        [TransformPath("Button/Button_OneShot/Nomal/Text 1", "Button/Button_OneShot/Disabled/Text 2")]
        public TMPro.TextMeshProUGUI[] oneshotLabel;

        [TransformPath("Button/Button_Retry/Nomal/Text 1")]
        [I18NFixture("SHOP:ITEM_RETRY")]
        public TMPro.TextMeshProUGUI retryLabel;

        [I18NFixture("BUTTON_OK")]
        [TransformPath("Button/Button_Done/Nomal/Text 2")]
        public TMPro.TextMeshProUGUI doneLabel;

         [TransformPath("Incoming/ItemTool_01/cardDirect1/ItemTools/ClassRoot",
            "Incoming/ItemTool_02/cardDirect2/ItemTools/ClassRoot",
            "Incoming/ItemTool_03/cardDirect3/ItemTools/ClassRoot",
            "Incoming/ItemTool_04/cardDirect4/ItemTools/ClassRoot",
            "Incoming/ItemTool_05/cardDirect5/ItemTools/ClassRoot",
            "Incoming/ItemTool_06/cardDirect6/ItemTools/ClassRoot",
            "Incoming/ItemTool_07/cardDirect7/ItemTools/ClassRoot",
            "Incoming/ItemTool_08/cardDirect8/ItemTools/ClassRoot",
            "Incoming/ItemTool_09/cardDirect9/ItemTools/ClassRoot",
            "Incoming/ItemTool_10/cardDirect10/ItemTools/ClassRoot")]
        public EquipItemDirectPopUpEntity[] classImageEntity;

        private enum BtnType
        {
            ONESHOT = 0,
            RETRY,
            DONE,
        }

        private enum CardType
        {
            GOLD = 0,
            SILVER
        }

        BtnType btnType;
        CardType cardType;
    
        UniRx.CompositeDisposable _disposables = null;
        /// <summary>
        /// Holds only the current button and card subscriptions, so they can be dropped during the
        /// retry dialog without ending the layout-wide group.
        /// </summary>
        UniRx.CompositeDisposable _buttonDisposables = null;

        /// <summary>
        /// Counts cards revealed one at a time since the last Init; CardAllOpen does not add to it.
        /// </summary>
        int cardOpenCount;
        /// <summary>
        /// The id that retry's purchase request sends again.
        /// </summary>
        int id_back;

        protected MVP.ModelManager Models;

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // The base open step runs through the dispatcher and finishes before labels are set
            // and listeners are registered.
            yield return UniRx.MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            for (int i = 0; i < oneshotLabel.Length; ++i)
                oneshotLabel[i].text = I18N.Get("SHOP:ITEM_ONESHOT");
            retryLabel.text = I18N.Get("SHOP:ITEM_RETRY");
            doneLabel.text = I18N.Get("BUTTON_OK");

            this._disposables = new UniRx.CompositeDisposable();
            // Ties this group's disposal to the layout, so button subscriptions added to it later
            // end when the layout closes.
            this._disposables.DisposeLayoutWith(this);

            SetEventListner();
        }
        private void SetEventListner() {
            this._buttonDisposables = new UniRx.CompositeDisposable();
            // First() makes each subscription complete after one click, so a button works only
            // once until SetEventListner runs again. Do plays the sound before the action.
            this._buttonDisposables.Add(this.btnList[(int)BtnType.ONESHOT].OnClickAsObservable().First()
                .Do(_ => SoundManager.Instance.PlaySound("ef_001"))
                .Subscribe(_ => CardAllOpen()));
            this._buttonDisposables.Add(this.btnList[(int)BtnType.RETRY].OnClickAsObservable().First()
                .Subscribe(_ => this._onClickPurchase()));
            this._buttonDisposables.Add(this.btnList[(int)BtnType.DONE].OnClickAsObservable().First()
                .Do(_ => SoundManager.Instance.PlaySound("ef_002"))
                .Subscribe(_ => this.Close()));
            for (int i = 0; i < cardMaxCount; i++) {
                var _idx = i;
                // Every slot up to cardMaxCount gets the open button found under its back card.
                // _idx copies i so that each lambda opens its own slot.
                this._buttonDisposables.Add(this.cardList[_idx].transform.FindChild("Button/Button_Open").GetComponent<Button>().OnClickAsObservable().First()
                        .Do(_ => SoundManager.Instance.PlaySound("ef_038"))
                        .Subscribe(_ => CardOneOpen(_idx)));
            }
            // Nesting the button group lets _unsubscribeButtons pull it out and dispose it on its
            // own.
            this._disposables.Add(this._buttonDisposables);
        }


        void Close() {
            bool isMailRedirected = false;

            // Checks only the active slots; one flagged item is enough to show the mailbox
            // message.
            for (int i = 0; i < this.cardMaxCount; i++) {
                if (this.classImageEntity[i].IsMailRedirected == true) {
                    isMailRedirected = true;
                }
            }

            if (isMailRedirected == true) {
                UIPresenter.UI.MessageWindow(I18N.Get("SHOP:ITEM_INVENTORY_IS_FULL_SOME_OF_ITEM_HAS_BEEN_REDIRECTED_INTO_MAILBOX"));
            }

            base.Close(true, false);

            CharacterObtainingReactor.IsAbleToShow.Value = true;
        }

        void Init() {
            ReceiveData();
            this.Models = MVP.Singleton<MVP.ModelManager>.Instance;
            cardOpenCount = 0;
            // Each back appears 0.1 s after the previous one: slot 0 at 0.1 s, and slot 9 of ten
            // at 1.0 s.
            float elapsedtime = 0.0f;
            int indexnum = -1;
            // All buttons and revealed faces start hidden, so only the staggered backs are
            // visible.
            foreach (Button btn in btnList) { btn.gameObject.SetActive(false); }
            foreach (GameObject obj in cardDirectList) { obj.SetActive(false); }
            for(int i = 0; i < cardMaxCount; i++)
            {
                elapsedtime += 0.1f;
                indexnum++;
                // indexnum goes in as cardindex with cardopenindex set to -1, so CardDirect only
                // shows the back and may enable the one-shot button.
                StartCoroutine(CardDirect(cardList[i], elapsedtime, indexnum, -1));
            }
        }

        void CardOneOpen(int order) {
            cardOpenCount++;
            cardList[order].SetActive(false);
            cardDirectList[order].SetActive(true);
            // When the last card is opened singly, retry and done replace the one-shot button.
            if(cardOpenCount >= cardMaxCount) {
                SetBtnActive(BtnType.RETRY);
            }
        }

        void CardAllOpen() {
            // Hides the one-shot button while the remaining faces reveal.
            btnList[(int)BtnType.ONESHOT].gameObject.SetActive(false);
            float elapsedtime = 0.0f;
            int cardindex = -1;
            for (int i = 0; i < cardMaxCount; i++)
            {
                // Unrevealed slots get a delay that grows by 0.15 s each. Already revealed slots
                // still advance cardindex, so it always equals i.
                if (cardDirectList[i].activeSelf == false)
                {
                    elapsedtime += 0.15f;
                    cardindex++;
                    // Passing i as cardopenindex makes CardDirect hide that slot's back before
                    // showing its face, and play the reveal sound.
                    StartCoroutine(CardDirect(cardDirectList[i], elapsedtime, -1, cardindex, true));
                }
                else
                    cardindex++;
            }
        }

        /// <summary>
        /// Shared by both sequences. A cardindex of 0 or more marks a back being dealt, and a
        /// cardopenindex of 0 or more marks a face being revealed; the other one is -1.
        /// </summary>
        IEnumerator CardDirect(GameObject go, float time, int cardindex, int cardopenindex, bool isSound = false)
        {
            yield return new WaitForSeconds(time);

            if(cardopenindex > -1) {
                cardList[cardopenindex].gameObject.SetActive(false);
            }

            go.SetActive(true);

            if(isSound) {
                SoundManager.Instance.PlaySound("ef_038");
            } else {
                SoundManager.Instance.PlaySound("ef_037");
            }

            // The threshold is cardMaxCount - cardOpenCount - 1. With ten cards and none opened
            // singly, dealing index 9 brings up the one-shot button.
            if (cardindex >= (cardMaxCount - cardOpenCount - 1))
            {
                SetBtnActive(BtnType.ONESHOT);
            }

            // Reveals use the same threshold. With ten cards and two opened singly, revealing
            // index 7 or above shows retry and done.
            if (cardopenindex >= (cardMaxCount - cardOpenCount - 1))
            {
                SetBtnActive(BtnType.RETRY);
            }
        }

		/// <summary>
		/// Order 0 picks the gold sprites and anything else picks silver; req_id is kept for retry.
		/// </summary>
		public void SetCardIcon(int req_id, int order, ixtaro.SCShopBuy ack) {

            // 카드 갯수 세팅
            this.cardMaxCount = ack.treasures.Count;
            this.id_back = req_id;
            
			var _goldSilverBar = ( order == 0 )? this.goldCardImageList : this.silverCardImageList;
            // Skins only the first cardMaxCount slots and leaves slots beyond them untouched.
            for (int i = 0, max = this.cardMaxCount; i < max; i++)
			{
				this.cardList[i].transform.FindChild ("Button/Button_Open/Nomal/Gold").GetComponent<Image> ().sprite = _goldSilverBar[0];
                this.cardDirectList[i].transform.FindChild ("ItemToolsAnnie1").GetComponent<Image> ().sprite = _goldSilverBar[2];
                this.cardDirectList[i].transform.FindChild ("ItemToolsAnnie2").GetComponent<Image> ().sprite = _goldSilverBar[1];
                this.cardDirectList[i].transform.FindChild ("ItemToolsAnnie3").GetComponent<Image> ().sprite = _goldSilverBar[0];
			}

            for (int i = 0, max = ack.treasures.Count; i < max; i++)
            {
                SetIcon(i, ack.treasures[i]);
            }
            // Init runs last, so every face is filled before the backs are dealt.
            Init();
        }

		public void SetCardIcon(int order, ixtaro.SCShopBuy ack) {

            // 카드 갯수 세팅
            this.cardMaxCount = ack.treasures.Count;
			// This overload stores the order value itself, which retry later sends as the purchase
			// id.
			this.id_back = order;
            
			var _goldSilverBar = ( order == 0 )? this.goldCardImageList : this.silverCardImageList;
            for (int i = 0, max = this.cardMaxCount; i < max; i++)
			{
				this.cardList[i].transform.FindChild ("Button/Button_Open/Nomal/Gold").GetComponent<Image> ().sprite = _goldSilverBar[0];
                this.cardDirectList[i].transform.FindChild ("ItemToolsAnnie1").GetComponent<Image> ().sprite = _goldSilverBar[2];
                this.cardDirectList[i].transform.FindChild ("ItemToolsAnnie2").GetComponent<Image> ().sprite = _goldSilverBar[1];
                this.cardDirectList[i].transform.FindChild ("ItemToolsAnnie3").GetComponent<Image> ().sprite = _goldSilverBar[0];
			}

            for(int i = 0, max = ack.treasures.Count; i < max; i++)
            {
                SetIcon(i, ack.treasures[i]);
            }
            Init();
        }

        void SetBtnActive(BtnType btntype) {
            // ONESHOT shows that button alone; any other value shows retry and done together.
            if(btntype == BtnType.ONESHOT) {
                btnList[(int)BtnType.ONESHOT].gameObject.SetActive(true);
                btnList[(int)BtnType.RETRY].gameObject.SetActive(false);
                btnList[(int)BtnType.DONE].gameObject.SetActive(false);
            }else {
                btnList[(int)BtnType.ONESHOT].gameObject.SetActive(false);
                btnList[(int)BtnType.RETRY].gameObject.SetActive(true);
                btnList[(int)BtnType.DONE].gameObject.SetActive(true);
            }

            StopCoroutine("CardDirect");
        }

        private void ReceiveData() {

        }

		/// <summary>
		/// Fills one revealed face from a treasure: icon, name and class images come from the item
		/// master entry, and the mailbox flag is set here too.
		/// </summary>
		void SetIcon(int iconindex, ixtaro.PbTreasure treasure) {
            ixtaro.PbItem Item = treasure.item;

            ItemMaster item_master;
            if( MVP.Singleton<MVP.ModelManager>.Instance.ItemsMaster.TryGetValue( Item.item_id, out item_master ) ) {
                var _sprite = MVP.MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId( item_master.id );
                var _itemIcon = this.cardDirectList[iconindex].transform.FindChild( "ItemTools/ItemIcon" ).GetComponent<Image>();
                var _itemNameString = this.cardDirectList[iconindex].transform.FindChild( "ItemTools/ItemName" ).GetComponent<Text>();
                if( _sprite != null ) {
                    _itemIcon.sprite = _sprite;
                    string _name = item_master.name;
                    // A count above 1 formats the name and count through the localized pattern; a
                    // single item shows the bare name.
                    if( Item.item_count > 1 ) {
                        _name = string.Format( I18N.Get("{0}X(1}"), item_master.name, Item.item_count );
                    }
                    _itemNameString.text = _name;
                }
                else {
                    // A missing sprite clears the icon but the name is still set.
                    _itemIcon.sprite = null;
                    string _name = item_master.name;
                    if( Item.item_count > 1 ) {
                        _name = string.Format( I18N.Get("{0}X(1}"), item_master.name, Item.item_count );
                    }
                    _itemNameString.text = _name;
                }
                this.classImageEntity[iconindex].SetClassId(Item.class_id);

                // The item is flagged when item_idx is 0 and item_id is not a BnbItemType value;
                // Close reads this flag.
                this.classImageEntity[iconindex].IsMailRedirected = (Item.item_idx == 0) && !Enum.IsDefined(typeof(BnbItemType), Item.item_id);
            }
            else {
                // For an unknown item id the face gets no icon and the raw id as its name, and the
                // slot's class images and flag are left as they were.
                var _itemIcon = this.cardDirectList[iconindex].transform.FindChild( "ItemTools/ItemIcon" ).GetComponent<Image>();
                var _itemNameString = this.cardDirectList[iconindex].transform.FindChild( "ItemTools/ItemName" ).GetComponent<Text>();
                _itemIcon.sprite = null;
                _itemNameString.text = Item.item_id.ToString();
            }
        }

        private void _unsubscribeButtons() {
            // The group is removed from the outer group before disposal and then nulled, so
            // SetEventListner can create a fresh one.
            this._disposables.Remove(this._buttonDisposables);
            this._buttonDisposables.Dispose();
            this._buttonDisposables = null;
        }

        private void _onClickPurchase() {
            SoundManager.Instance.PlaySound("ef_001");
            // Drops all button and card listeners while the dialog is up, so further clicks do
            // nothing.
            this._unsubscribeButtons();
            MVP.MonoSingleton<UIManager>.Instance.ObserveConfirm(I18N.Get("SHOP:WOULD_YOU_RETRY_SAME_GACHA?"), default, null, null).Subscribe(isAccepted => {
                    if (isAccepted == true) {
                        var _req = new CSShopBuy();
                        _req.id = id_back;
                        MVP.MonoSingleton<MVP.NetworkManager>.Instance.ShopBuy(_req, (ixtaro.SCShopBuy ack) =>
                        {
                            SoundManager.Instance.PlaySound("ef_003");
                            // The retry redraws in place. TempGetCardOrderValue maps id 10 to gold
                            // and any other id to silver.
                            this.SetCardIcon(this.id_back, TempGetCardOrderValue(this.id_back), ack);
                        }, ex =>
                        {
                            SoundManager.Instance.PlaySound("ef_032");
                            MVP.MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString()), default, null).Subscribe();
                        }, true );
                    }
                    // Runs after either accept or refuse, without waiting for the purchase reply.
                    // The error handler below also re-registers the listeners.
                    this.SetEventListner();
                }, ex => { SoundManager.Instance.PlaySound("ef_032"); MVP.MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString()), default, null).Subscribe(); this.SetEventListner();});
        }

        private int GetCardOrderValue(int num)
        {
            // Maps GOLD (0) to 10 and any other value to 11, the reverse of TempGetCardOrderValue.
            switch (num)
            {
                case (int)CardType.GOLD:
                    return 10;
                default:
                    return 11;
            }
        }

        private int TempGetCardOrderValue(int num)
        {
            int result;
            // Only 10 gives GOLD; for example, 11 or 0 gives SILVER.
            if(num == 10) {
                result = (int)CardType.GOLD;
            }else {
                result = (int)CardType.SILVER;
            }
            

            return result;
        }
    }
}
