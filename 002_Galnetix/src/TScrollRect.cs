/*
 * Extends ScrollRect so content moves it makes through SetContentAnchoredPosition are also
 * reported to the parent TListView, which turns them into a visible window for the list content.
 * SetPosition and AddMove convert an x offset into a normalized position over the scrollable span,
 * content width minus 1280, clamped to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TScrollRect : ScrollRect
{
    TListView _listView = null;
    TListView m_listView
    {
        get
        {
            if (_listView == null) _listView = transform.GetComponentInParent<TListView>();
            return _listView;
        }
    }

    TListContent _listContent = null;
    TListContent m_listContent
    {
        get
        {
            if (_listContent == null) _listContent = transform.GetComponentInChildren<TListContent>();
            return _listContent;
        }
    }

    protected override void SetContentAnchoredPosition(Vector2 position)
    {
        m_listView.SetContentAnchoredPosition(position);
        base.SetContentAnchoredPosition(position);
    }

    public void SetPosition(Vector2 position)
    {
        Vector2 normal = new Vector2(position.x / (m_listContent.m_RectTransform.sizeDelta.x - 1280), 0.0f);
        if (normal.x > 1.0f) normal.x = 1.0f;
        if (normal.x < 0) normal.x = 0;
        normalizedPosition = normal;
        m_listView.SetContentAnchoredPosition(-position);
    }

    public void AddMove(Vector2 position)
    {
        // With a content width of 3280 the span is 2000; from 0.25, a move of 100 adds 0.05 to
        // reach 0.30, and the list view receives (-600,0), a window from 600 to 1880.
        Vector2 normal = normalizedPosition + new Vector2(position.x / (m_listContent.m_RectTransform.sizeDelta.x - 1280), 0.0f);
        if (normal.x > 1.0f) normal.x = 1.0f;
        if (normal.x < 0) normal.x = 0;
        normalizedPosition = normal;
        m_listView.SetContentAnchoredPosition(-normal * (m_listContent.m_RectTransform.sizeDelta.x - 1280));
    }
}
