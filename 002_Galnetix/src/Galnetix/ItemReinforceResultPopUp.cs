/*
 * Shows the outcome of an item reinforcement as a success or fail result card. Set stores the item
 * record, its master data and a reset callback, then chooses the result and fills the matching
 * card with icon, level, name, stats and a success-point bonus fetched from the server. Every
 * setter reads the card through resultType, so SetResultState has to run first. A left mouse
 * release while that card's root is active destroys the popup and calls the reset callback.
 */
namespace Galnetix
{
    using ixtaro;
    using MVP;
    using TMPro;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class ItemReinforceResultPopUp : MonoPresenter
    {
        /// <summary>
        /// Success and Fail are 0 and 1, and they are cast to int to index both card arrays.
        /// </summary>
        public enum ResultType
        {
            Success,
            Fail
        }

        public ItemReinforceResultPopUp.ResultType resultType;

        /// <summary>
        /// 강화창 애니메이터
        /// </summary>
        public Animator aniMator;

        /// <summary>
        /// 강화 결과창
        /// </summary>
        [System.Serializable]
        public class cardItem
        {
            public Image itemImage;
            public TextMeshProUGUI reinforceLevel;
            public TextMeshProUGUI addSuccessPoint;
            public TextMeshProUGUI itemNameTextMesh;
            public TextMeshProUGUI itemClassTextMesh;
            public TextMeshProUGUI atkStatTextMesh;
            public TextMeshProUGUI hpStatTextMesh;
            public TextMeshProUGUI bubbleStatTextMesh;
            public TextMeshProUGUI atkAddStatTextMesh;
            public TextMeshProUGUI hpAddStatTextMesh;
            public TextMeshProUGUI bubbleAddStatTextMesh;
        }

        /// <summary>
        /// 카드 배열 (0|success, 1|fail)
        /// </summary>
        public cardItem[] cardItemInfoList;

        /// <summary>
        /// 카드 홀더 배열 (0|success, 1|fail)
        /// </summary>
        public GameObject[] cardItemRootList;

        /// <summary>
        /// 직접 강화시 이미지 ID 수정!
        /// </summary>
        public Image[] cardDirectImageList;

        /// <summary>
        /// 강화 결과에 사용
        /// </summary>
        private bool isReinforceResult = false;

        /// <summary>
        /// 애니메이션 종료 후 실행 콜백.
        /// </summary>
        private System.Action resetAction;

        private ReactivePbItem record;

        private ItemMaster info;

        /// <summary>
        /// A null record returns before anything is stored or shown. ItemsMaster is indexed with
        /// the record's item id, and the master entry is kept for the name, icon and enhancement
        /// lookups below.
        /// </summary>
        public void Set(ReactivePbItem _record, bool isSuccess, System.Action resetAction)
        {
            if (_record == null)
            {
                return;
            }
            this.record = _record;
            this.info = Singleton<ModelManager>.Instance.ItemsMaster[_record.item_id];
            this.resetAction = resetAction;

            // Must stay first: it sets resultType and the matching animator flag, and every
            // following setter writes into the card chosen by resultType.
            this.SetResultState(isSuccess);
            this.SetItemImage();
            this.SetAddSuccessPoint();
            this.SetReinforceLevel();
            this.SetItemName();
            this.SetAtkStat();
            this.SetHpStat();
            this.SetBubbleState();
        }

        /// <summary>
        /// 이미지 ID 입력 ex) 30000011
        /// </summary>
        public void SetDirectItemImage(string id1, string id2)
        {
            // int.Parse throws on non-numeric ids, and the array needs at least two images; id1
            // goes to index 0 and id2 to index 1.
            cardDirectImageList[0].sprite = MItemSpriteManager.Instance.GetSpriteByItemId(int.Parse(id1)); 
            cardDirectImageList[1].sprite = MItemSpriteManager.Instance.GetSpriteByItemId(int.Parse(id2));
        }

        /// <summary>
        /// 강화 성공 or 실패.
        /// </summary>
        private void SetResultState(bool isSuccess)
        {
            Debug.LogWarning("isstate : " + isSuccess);
            if (isSuccess)
            {
                aniMator.SetBool("UpgradeAni", true);
                this.resultType = ResultType.Success;
            }
            else
            {
                aniMator.SetBool("UpgradeFailAni", true);
                this.resultType = ResultType.Fail;
            }
        }

        /// <summary>
        /// 강화성공확률 추가
        /// </summary>
        private void SetAddSuccessPoint()
        {
            if (this.cardItemInfoList[(int)this.resultType].addSuccessPoint != null)
            {
                // The label is only written when the server reply arrives. The mileage is scaled
                // by 0.01, so 250 is shown as "2.5%".
                NetworkManager.Instance.UpdateItemEnhanceBonusMileage(new CSEnhanceItemMileage(), delegate (SCEnhanceItemMileage mileageAck)
                {
                    this.cardItemInfoList[(int)this.resultType].addSuccessPoint.text = (mileageAck.enhance_mileage * 0.01).ToString() + "%";
                });
            }
        }

        /// <summary>
        /// Runs every frame but acts only on a left mouse button release while the current result
        /// card's root is active, so a click before that card is shown does nothing. It reads
        /// record, so Set must have stored one.
        /// </summary>
        void Update()
        {
            if (Input.GetMouseButtonUp(0) && this.cardItemRootList[(int)this.resultType].activeSelf)
            {
                // Level 5 is matched by its string form. At that level a max-reinforcement notice
                // is shown and the parent object is destroyed too, before this popup is destroyed
                // and the reset callback runs.
                if (this.record.item_level.ToString() == "5") //lv5 일때 강화하려고 하면.
                {
                    UIManager.Instance.ObserveNotificationAccepted("아이템 강화가 최대치에 도달하여 더 이상 강화할 수 없습니다!", default, null).Subscribe();
                    Destroy(transform.parent.gameObject);
                }
                Destroy(gameObject);
                this.resetAction();
            }
        }

        /// <summary>
        /// 강화레벨 설정
        /// </summary>
        private void SetReinforceLevel()
        {
            // Shown with a plus sign, so level 3 reads "+3".
            if (this.cardItemInfoList[(int)this.resultType].reinforceLevel != null)
            {
                this.cardItemInfoList[(int)this.resultType].reinforceLevel.text = string.Format("+{0}", this.record.item_level);
            }
        }

        /// <summary>
        /// 아이템 아이콘 설정
        /// </summary>
        private void SetItemImage()
        {
            Sprite sprite = MItemSpriteManager.Instance.GetSpriteByItemId(this.info.id);
            // With no sprite for the item id, the card keeps whatever image it already has.
            if (sprite == null)
            {
                return;
            }
            if (this.cardItemInfoList[(int)this.resultType].itemImage != null)
            {
                this.cardItemInfoList[(int)this.resultType].itemImage.sprite = sprite;
            }
        }

        /// <summary>
        /// 아이템 명 설정
        /// </summary>
        private void SetItemName()
        {
            if (this.cardItemInfoList[(int)this.resultType].itemNameTextMesh != null)
            {
                this.cardItemInfoList[(int)this.resultType].itemNameTextMesh.text = this.info.name;
            }
        }

        /// <summary>
        /// 무기공격력 세팅
        /// </summary>
        private void SetAtkStat()
        {
            // An attack of zero or less hides the attack text and skips the bonus line. Otherwise
            // the current attack is shown, along with "+" and the master's enhanced attack for the
            // record's level; that level is turned into a string and parsed back to an int.
            if (ReactivePbItemController.GetAttack(this.record) <= 0)
            {
                this.cardItemInfoList[(int)this.resultType].atkStatTextMesh.gameObject.SetActive(false);
                return;
            }
            if (this.cardItemInfoList[(int)this.resultType].atkStatTextMesh != null)
            {
                this.cardItemInfoList[(int)this.resultType].atkStatTextMesh.text = ReactivePbItemController.GetAttack(this.record).ToString();
            }
            if (this.cardItemInfoList[(int)this.resultType].atkAddStatTextMesh != null)
            {
                this.cardItemInfoList[(int)this.resultType].atkAddStatTextMesh.text = "+" + ItemMasterController.GetEnhancedAttack(this.info, int.Parse(this.record.item_level.ToString())).ToString();
            }
        }

        /// <summary>
        /// 무기 체력 세팅
        /// </summary>
        private void SetHpStat()
        {
            // Same pattern as attack, using HP and the master's enhanced HP for the level.
            if (ReactivePbItemController.GetHp(this.record) <= 0)
            {
                this.cardItemInfoList[(int)this.resultType].hpStatTextMesh.gameObject.SetActive(false);
                return;
            }
            if (this.cardItemInfoList[(int)this.resultType].hpStatTextMesh != null)
            {
                this.cardItemInfoList[(int)this.resultType].hpStatTextMesh.text = ReactivePbItemController.GetHp(this.record).ToString();
            }
            if (this.cardItemInfoList[(int)this.resultType].hpAddStatTextMesh != null)
            {
                this.cardItemInfoList[(int)this.resultType].hpAddStatTextMesh.text = "+" + ItemMasterController.GetEnhancedHp(this.info, int.Parse(this.record.item_level.ToString())).ToString();
            }
        }

        /// <summary>
        /// 각성
        /// </summary>
        private void SetBubbleState()
        {
            if (ReactivePbItemController.GetBubble(this.record) <= 0)
            {
                this.cardItemInfoList[(int)this.resultType].bubbleStatTextMesh.gameObject.SetActive(false);
                return;
            }
            // These checks use UnityEngine.Object's bool conversion, which is false for null or
            // destroyed components.
            if (this.cardItemInfoList[(int)this.resultType].bubbleStatTextMesh)
            {
                this.cardItemInfoList[(int)this.resultType].bubbleStatTextMesh.text = ReactivePbItemController.GetBubble(this.record).ToString();
            }
            if (this.cardItemInfoList[(int)this.resultType].bubbleAddStatTextMesh)
            {
                // The bubble bonus is always shown as "+0"; no enhancement value is looked up for
                // it.
                this.cardItemInfoList[(int)this.resultType].bubbleAddStatTextMesh.text = "+0";
            }
        }
    }
}
