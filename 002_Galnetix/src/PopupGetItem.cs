/*
 * Shows collected items in pages of up to five. OpenPopup drops entries whose ID is 0 or less and
 * splits the rest into pages. It then spawns five item cells under the item list and shows the
 * first page. Each confirm click either shows the next page or, on the last page, runs the close
 * callback, tears everything down with Release and closes. _nowCount is the index of the next page
 * to show, and _isEnd tells the click handler which of the two paths to take.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UniLinq;
using Galnetix;

/// <summary>
/// PlaySound plays a sound only for NORMAL; TREASURE and NONE stay silent.
/// </summary>
public enum GET_ITEM_SOUND_TYPE
{
    NORMAL,
    TREASURE,
    NONE
};

public class PopupGetItem : AnimatorPresenterBase
{

    [TransformPath(new string[] { "AniRoot/Bottom/Button" })]
    public Button button_Confirm;
    [TransformPath(new string[] { "AniRoot/Bottom/Button/Nomal/Text_Button" })]
    public TextMeshProUGUI text_Button;
    [TransformPath(new string[] { "AniRoot/Top/Title" })]
    public TextMeshProUGUI text_Title;
    [TransformPath(new string[] { "AniRoot/Top/Ribbon/Text" })]
    public TextMeshProUGUI text_Ribbon;
    [TransformPath(new string[] { "AniRoot/Middle/Background" })]
    public RectTransform trans_LightLine;
    [TransformPath(new string[] { "AniRoot/Middle/Items" })]
    public Transform trans_ItemList;

    /// <summary>
    /// Page size and also the number of cells spawned.
    /// </summary>
    readonly int _itemMaxCount = 5;

    ItemPopupItem[] _itemPrefabArray;
    /// <summary>
    /// One inner array per page, with at most five entries each.
    /// </summary>
    GetItemPopupData[][] _dataArray;
    UnityAction _actionClosePopup;
    int _nowCount;
    bool _isEnd;

    /// <summary>
    /// Clears state so the same instance can be reused. _isEnd is left as it is, and the next
    /// OpenPopup overwrites it.
    /// </summary>
    void Release()
    {
        button_Confirm.onClick.RemoveListener(OnClickEvent);
        RemovePrefab();
        _itemPrefabArray = null;
        _dataArray = null;
        _actionClosePopup = null;
        _nowCount = 0;
    }

    public override System.Collections.IEnumerator OnLayoutBeforeOpen(bool asInstant)
    {
        yield return UniRx.MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
    }

    /// <summary>
    /// Each call adds the click listener again, so Release must run between two opens of the same
    /// instance.
    /// </summary>
    public void OpenPopup(GetItemPopupData[] itemDataArray, UnityAction closeCallback = null,string _titleText="", string _ribbonText="", GET_ITEM_SOUND_TYPE _soundType = GET_ITEM_SOUND_TYPE.NORMAL)
    {
        // The listener and the close callback are set before the empty-input checks. If the input
        // is null or empty, or every entry has an ID of 0 or less, no pages are built and the
        // confirm button closes the unfilled popup.
        button_Confirm.onClick.AddListener(OnClickEvent);
        _actionClosePopup = closeCallback;
        _isEnd = true;

        if (itemDataArray == null || itemDataArray.Length == 0)
            return;
        SeparationData(itemDataArray);
        if (_dataArray.Length == 0)
            return;

        PlaySound(_soundType);

        LocalizingText(_titleText, _ribbonText);

        CreatePrefab();
        InitItemPrefab();
        SetItemData();
    }

    private void PlaySound(GET_ITEM_SOUND_TYPE soundType)
    {
        switch(soundType)
        {
            case GET_ITEM_SOUND_TYPE.NORMAL:
                {
                    SoundManager.Instance.PlaySound("ef_018");
                }
                break;
            case GET_ITEM_SOUND_TYPE.TREASURE:
                break;
        }
    }

    private void LocalizingText(string _titleText , string _ribbonText)
    {
        if (string.IsNullOrEmpty(_titleText))
        {
            text_Title.text = I18N.Get("GETITEMPOPUP:GET_ITEM_TEXT");
        }
        else
        {
            text_Title.text = _titleText;
        }

        if (string.IsNullOrEmpty(_ribbonText))
        {
            text_Ribbon.text = I18N.Get("GETITEMPOPUP:CONGRATULATE");
        }
        else
        {
            text_Ribbon.text = _ribbonText;
        }
    }

    void SeparationData(GetItemPopupData[] itemDataArray)
    {
        int index = 0;
        _dataArray = null;
        if (itemDataArray != null)
        {
            // index is counted after the filter, so skipped entries leave no gaps: seven valid
            // entries get indices 0 to 6, which divide by 5 into groups 0 and 1, giving pages of 5
            // and 2.
            _dataArray = itemDataArray.Where(w => w.m_itemID > 0).GroupBy(s => index++ / _itemMaxCount).Select(g => g.ToArray()).ToArray();
        }
    }

    void CreatePrefab()
    {
        // Five cells are always created whatever the page size; cells left over on a short page
        // stay hidden from InitItem.
        _itemPrefabArray = new ItemPopupItem[_itemMaxCount];
        GameObject prefab = (GameObject)Resources.Load("GetItemPrefab");
        for (int i = 0; i < _itemMaxCount; ++i)
        {
            GameObject prefabObject = Instantiate(prefab);
            _itemPrefabArray[i] = prefabObject.GetComponent<ItemPopupItem>();
            _itemPrefabArray[i].SetTransform(trans_ItemList);
        }
    }

    void RemovePrefab()
    {
        if (_itemPrefabArray == null || _itemPrefabArray.Length == 0)
            return;

        // Loops over all five cells, which CreatePrefab always fills.
        for (int i = 0, max = _itemMaxCount; i < max; ++i)
        {
            Destroy(_itemPrefabArray[i].gameObject);
        }
    }

    void InitItemPrefab()
    {
        for (int i = 0, max = _itemMaxCount; i < max; ++i)
        {
            _itemPrefabArray[i].InitItem();
        }
    }

    void SetItemData()
    {
        // Fills only as many cells as the page has; the rest stay blank and hidden.
        for (int i = 0, max = _dataArray[_nowCount].Length; i < max; ++i)
        {
            _itemPrefabArray[i].SetItem(_dataArray[_nowCount][i]);
        }

        _nowCount++;
        // With two pages, the first call leaves _nowCount at 1 and the button shows the next
        // label; the second call makes 2 equal to 2, and the button shows OK.
        _isEnd = _nowCount == _dataArray.Length;

        if (_isEnd)
        {
            text_Button.text = I18N.Get("BUTTON_OK");
        }
        else
        {
            text_Button.text = I18N.Get("GETITEMPOPUP:NEXT");
        }
    }

    public void OnClickEvent()
    {
        SoundManager.Instance.PlaySound("ef_001");

        if (_isEnd)
        {
            // The callback runs before Release sets it to null.
            if(_actionClosePopup != null)
                _actionClosePopup.Invoke();

            Release();
            Close();
        }
        else
        {
            // Cells are reset first so that stars, icon size and text from the previous page do
            // not carry over.
            InitItemPrefab();
            SetItemData();
        }
    }

    /// <summary>
    /// Same scale table as ItemPopup: 0.4 to 1.0 for one to five items, and 0 for any other count.
    /// </summary>
    void SetIBackSize(int itemCount)
    {
        float size = 0;

        switch (itemCount)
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

        trans_LightLine.localScale = new Vector3(size, 1.0f, 1.0f);
    }
}
