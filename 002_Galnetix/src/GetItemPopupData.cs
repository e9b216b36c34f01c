/*
 * Plain data holder for one entry in the get-item popup: an item ID, an amount, and an optional
 * class that replaces the item's own star count.
 */
using UnityEngine;

public class GetItemPopupData
{
    public int m_itemID;
    public int m_itemCount;
    public int m_itemClass_ID;

    /// <summary>
    /// 道具SET
    /// </summary>
    /// <param name="_itemID">道具ID</param>
    /// <param name="_itemCount">道具數量</param>
    /// <param name="_itemClass">星級[不寫或0則使用預設值][經驗值可指定星級，會依照道具表星級變色]</param>
    public GetItemPopupData(int _itemID = 0, int _itemCount = 0, int _itemClass = 0)
    {
        m_itemID = _itemID;
        m_itemCount = _itemCount;
        m_itemClass_ID = _itemClass;
    }
}
