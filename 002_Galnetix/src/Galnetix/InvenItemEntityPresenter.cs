/*
 * Draws one inventory cell and forwards clicks on it to InventoryManager. Init stores the cell
 * index and item id, then draws the cell in one of four ways: locked (one of the last five
 * indices), empty (item_id 0), material (class badge and count), or any other item (stars and a
 * "+N" level). A click is forwarded only while the item image is visible, so empty cells ignore
 * clicks and locked cells do not.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
    public class InvenItemEntityPresenter : MonoBehaviour
    {
        #region Transform fields

        [TransformPath(new string[]{
            "SlotImage/ItemImage"
        })]
        public Image itemImage;

        [TransformPath(new string[]{
            "SlotImage/MaterialClass"
        })]
        public Image materialClassImage;

        [TransformPath(new string[]{
            "SlotImage/OutLineImage"
        })]
        public Image outLineImage;

        [TransformPath(new string[]{
            "SlotImage/ReinforceLvLabel"
        })]
        public TMPro.TextMeshProUGUI reinforceLvLabel;

        [TransformPath(new string[]{
            "SlotImage/CountLabel"
        })]
        public Text countLabel;

        [TransformPath(new string[]{
            "SlotImage/ItemClass"
        })]
        public GameObject starParent;

        [TransformPath(new string[]{
            "SlotImage/ItemClass/StarImage"
        })]
        public RectTransform starObject;

        [TransformPath(new string[]{
            "SlotImage/LockImage"
        })]
        public GameObject lockObject;

        [TransformPath(new string[]{
            "SlotImage"
        })]
        public Button button;
        #endregion

        /// <summary>
        /// 0 means the cell is empty. The value is set by Init.
        /// </summary>
        private int m_Item_id = 0;
        /// <summary>
        /// The cell's position, set by Init and passed to InventoryManager.onClickSlot on click. It
        /// stays -1 until Init runs with a non-null item.
        /// </summary>
        private int m_Index = -1;

        private void Start()
        {
            // The listener is added in Start and removed in OnDestroy.
            button.onClick.AddListener(onClickEvent);
        }

        private void OnDestroy()
        {
            button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Shown when this cell's index equals InventoryManager.BackupIdx, and hidden otherwise.
        /// </summary>
        public bool OutLine
        {
            get
            {
                return outLineImage.gameObject.activeSelf;
            }

            set
            {
                outLineImage.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// A null item returns right away, so the cell keeps whatever it showed before and keeps
        /// its stored index.
        /// </summary>
        public void Init(int _entity_idx, int _maxSize, ixtaro.ReactivePbItem _item)
        {
            if (_item == null)
                return;

            m_Index = _entity_idx;
            m_Item_id = _item.item_id;

            if (InventoryManager.Instance.BackupIdx == _entity_idx)
                OutLine = true;
            else
                OutLine = false;

            // The last five indices are drawn as locked. For example, with _maxSize 40, indices 35
            // to 39 show the lock sprite at 70x70. This branch does not touch the level label.
            if (_entity_idx >= _maxSize - 5)
            {
                if (!itemImage.gameObject.activeSelf)
                    itemImage.gameObject.SetActive(true);
                if(materialClassImage.gameObject.activeSelf)
                    materialClassImage.gameObject.SetActive(false);
                if (countLabel.gameObject.activeSelf)
                    countLabel.gameObject.SetActive(false);

                itemImage.rectTransform.sizeDelta = new Vector2(70f, 70f);
                itemImage.sprite = InventoryManager.Instance.lockSprite;
                SetClass(0);
                return;
            }

            // An empty cell hides its icon, so onClickEvent ignores clicks on it.
            if (m_Item_id == 0)
            {
                if (itemImage.gameObject.activeSelf)
                    itemImage.gameObject.SetActive(false);
                if (materialClassImage.gameObject.activeSelf)
                    materialClassImage.gameObject.SetActive(false);
                if (countLabel.gameObject.activeSelf)
                    countLabel.gameObject.SetActive(false);

                reinforceLvLabel.text = string.Empty;
                SetClass(0);
                return;
            }

            if (!itemImage.gameObject.activeSelf)
                itemImage.gameObject.SetActive(true);

            // The size is set back to 100x100 because a cell drawn locked earlier keeps its 70x70
            // size.
            itemImage.rectTransform.sizeDelta = new Vector2(100f, 100f);
            itemImage.sprite = MVP.MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(_item.item_id);

            var _type = ixtaro.ReactivePbItemController.GetMaster(_item).type_enum;

            if (_type == ItemType.material) //재료
            {
                if (!materialClassImage.gameObject.activeSelf)
                    materialClassImage.gameObject.SetActive(true);
                if (!countLabel.gameObject.activeSelf)
                    countLabel.gameObject.SetActive(true);

                SetClass(0);
                reinforceLvLabel.text = string.Empty;

                // class_id 1 maps to materialClassSprite[0], and class_id 0 or below also uses
                // index 0. class_id 3 maps to index 2.
                int _idx = _item.class_id - 1;

                if (_idx < 0)
                    _idx = 0;

                materialClassImage.sprite = InventoryManager.Instance.materialClassSprite[_idx];
                countLabel.text = string.Format("{0}", _item.item_count.Value);
            }
            else
            {
                if (materialClassImage.gameObject.activeSelf)
                    materialClassImage.gameObject.SetActive(false);
                if (countLabel.gameObject.activeSelf)
                    countLabel.gameObject.SetActive(false);

                // Non-material items show the class as stars, while material items show a class
                // badge instead.
                SetClass(_item.class_id);

                // Sha items never get a "+N" label. Otherwise, and when the level is 0, the label
                // text is cleared.
                if (_item.item_level.Value > 0 && _type != ItemType.sha)
                {
                    if (!reinforceLvLabel.gameObject.activeSelf)
                        reinforceLvLabel.gameObject.SetActive(true);

                    reinforceLvLabel.text = string.Format("+{0}", _item.item_level.Value);
                }
                else
                    reinforceLvLabel.text = string.Empty;
            }
        }

        /// <summary>
        /// Forwards only when the icon is visible, which is true for locked cells and for cells
        /// holding an item.
        /// </summary>
        public void onClickEvent()
        {
            if (itemImage.gameObject.activeSelf)
                InventoryManager.Instance.onClickSlot(m_Index, this);
        }

        /// <summary>
        /// Sets the star strip to 32 per class, so 3 gives a width of 96 and the height is kept.
        /// Zero or below hides the stars.
        /// </summary>
        private void SetClass(int _id)
        {
            if (_id > 0)
            {
                if (!starParent.activeSelf)
                    starParent.SetActive(true);

                starObject.sizeDelta = new Vector2(32 * _id, starObject.sizeDelta.y);
            }
            else if(starParent.activeSelf)
                starParent.SetActive(false);
        }
    }
}
