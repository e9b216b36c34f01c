/*
 * One item cell of the get-item popup, with an icon, a name, an amount and up to six star markers.
 * InitItem blanks and hides the cell and sets its icon back to 90 by 90. SetItem fills the cell
 * from a GetItemPopupData and only turns stars on. For that reason, a cell should be reset before
 * it is filled again.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ItemPopupItem : MonoBehaviour
{
    [TransformPath(new string[] { "ItemWindow/Icon" })]
    public Image m_icon;
    [TransformPath(new string[] { "Name" })]
    public TextMeshProUGUI m_name;
    [TransformPath(new string[] { "ItemWindow/itemCount" })]
    public TextMeshProUGUI m_itemCount;
    [TransformPath(new string[] { "StarList/Star1",
                                  "StarList/Star2",
                                  "StarList/Star3",
                                  "StarList/Star4",
                                  "StarList/Star5", 
                                  "StarList/Star6" })]
    public GameObject[] m_star;

    GameObject _gameObject;
    /// <summary>
    /// Caches gameObject on the first read.
    /// </summary>
    public GameObject m_gameObject
    {
        get
        {
            if (_gameObject == null)
                _gameObject = gameObject;
            return _gameObject;
        }
    }

    /// <summary>
    /// After reparenting, the local position, rotation and scale are reset, so the cell sits at the
    /// parent's origin at unit size; with a null target only this reset happens.
    /// </summary>
    public void SetTransform(Transform target)
    {
        if (target != null)
            transform.SetParent(target);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;
    }

    public void SetItem(GetItemPopupData _itemData)
    {
        // An ID of 0 marks an empty entry, and the cell is hidden.
        if (_itemData.m_itemID == 0)
        {
            m_gameObject.SetActive(false);
        }
        else
        {
            // The sprite lookup uses the item ID turned into a string as its key.
            Galnetix.ItemMaster item = Galnetix.ItemMasterController.Get(MVP.Singleton<MVP.ModelManager>.Instance.ItemsMaster, _itemData.m_itemID);

            m_icon.sprite = MVP.MonoSingleton<MItemSpriteManager>.Instance.GetSprite(string.Empty + _itemData.m_itemID);
            m_name.text = string.Empty + item.name;
            m_itemCount.text = _itemData.m_itemCount.ToString();
            m_gameObject.SetActive(true);

            int starCount = 0;

            // A class given in the data wins over the master table: a class of 3 for an item whose
            // master class is 5 lights three stars.
            if (_itemData.m_itemClass_ID != 0)
                starCount = _itemData.m_itemClass_ID;
            else
                starCount = item.class_id;

            // These three items keep their sprite's native size; InitItem sets the icon back to 90
            // by 90 for the next use.
            if (_itemData.m_itemID == (int)BnbItemType.Lucci || _itemData.m_itemID == (int)BnbItemType.Cash || _itemData.m_itemID == (int)BnbItemType.Clover) //(按描述Sheet而定) 親密度 , 花精神 , 經驗值 需要原始大小
                m_icon.SetNativeSize();

            // Lights the first starCount markers and never turns any off; clearing stars is left
            // to InitItem.
            for (int i = 0; i < starCount; ++i)
            {
                m_star[i].SetActive(true);
            }
        }
    }

    public void InitItem()
    {
        m_name.text = string.Empty;
        m_itemCount.text = string.Empty;
        m_icon.sprite = null;
        m_icon.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
        m_gameObject.SetActive(false);

        for (int i = 0, max = m_star.Length; i < max; ++i)
        {
            m_star[i].SetActive(false);
        }
    }
}
