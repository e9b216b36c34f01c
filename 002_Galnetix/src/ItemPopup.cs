/*
 * Sizes the item strip and its background from the number of item IDs passed to AddItem; in
 * Update, the function keys F1 to F5 call AddItem with one to five IDs.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ItemPopup : MonoBehaviour
{
    [TransformPath(new string[] { "Middle/Background"})]
    public RectTransform m_middleBackgorund;
    [TransformPath(new string[] { "Middle/Items"})]
    public RectTransform m_items;
    [TransformPath(new string[] { "Middle/Items/Item",
                                  "Middle/Items/Item (1)",
                                  "Middle/Items/Item (2)",
                                  "Middle/Items/Item (3)",
                                  "Middle/Items/Item (4)" })]
    public ItemPopupItem[] m_itemPopupItems;

    /// <summary>
    /// Key presses are checked every frame, and more than one key can fire in the same frame.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F1))
            AddItem(60000);
        if(Input.GetKeyDown(KeyCode.F2))
            AddItem(60000, 60001);
        if(Input.GetKeyDown(KeyCode.F3))
            AddItem(60000, 60001, 60002);
        if(Input.GetKeyDown(KeyCode.F4))
            AddItem(60000, 60001, 60002, 60003);
        if(Input.GetKeyDown(KeyCode.F5))
            AddItem(60000, 60001, 60002, 60003, 6004);
    }

    /// <summary>
    /// Only the length of items is used in the sizing calls; the ID values do not change the
    /// layout.
    /// </summary>
    public void AddItem(params int[] items)
    {
        int itemCount = items.Length;

        SetItemsSize(itemCount);
        SetIBackSize(itemCount);

        for(int i = 0; i < m_itemPopupItems.Length; ++i)
        {
        }
    }

    /// <summary>
    /// Widths for 1 to 5 items are 0, 500, 600, 750 and 900; any other count, 0 or 6 included,
    /// keeps the default of 0.
    /// </summary>
    void SetItemsSize(int itemCount)
    {
        int wideSize = 0;

        switch(itemCount)
        {
            case 1:
                wideSize = 0;
                break;
            case 2:
                wideSize = 500;
                break;
            case 3:
                wideSize = 600;
                break;
            case 4:
                wideSize = 750;
                break;
            case 5:
                wideSize = 900;
                break;
        }

        m_items.sizeDelta = new Vector2(wideSize,0);
    }

    /// <summary>
    /// Horizontal scale goes from 0.4 for one item to 1.0 for five; a count outside 1 to 5 gives 0
    /// and flattens the background to nothing.
    /// </summary>
    void SetIBackSize(int itemCount)
    {
        float size = 0;

        switch(itemCount)
        {
            case 1:
                size = 0.4f;
                break;
            case 2:
                size = 0.5f;
                break;
            case 3:
                size = 0.6f;
                break;
            case 4:
                size = 0.8f;
                break;
            case 5:
                size = 1.0f;
                break;
        }

        m_middleBackgorund.localScale = new Vector3(size, 1.0f, 1.0f);
    }
}
