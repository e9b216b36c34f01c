/*
 * Presenter whose start-up runs the base Start and then registers add and remove button handlers
 * that each only log a symbol; the list view and prefab array fields are not read here.
 */
using UnityEngine;
using Galnetix;
using MVP;
using GalvaTor;

using UnityEngine.EventSystems;
using UnityEngine.UI;

using UnityEngine.Events;

public class TPresenterLadderMatchSetting : UIPresenter
{

    #region value
#pragma warning disable 649
    public Button m_AddButton;
    public Button m_RemoveButton;
    public TListView m_listView;

    public ListContentItem[] m_ItemPrefabs;
#pragma warning restore 649
    #endregion


    protected override void Start()
    {
        base.Start();
        m_AddButton.onClick.AddListener(()=> {
            Debug.Log("+");
        });

        m_RemoveButton.onClick.AddListener(() => {
            Debug.Log("-");
        });
    }
}
