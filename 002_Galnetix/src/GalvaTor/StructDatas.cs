/*
 * Serializable generic holders for a position, a rectangle and a color, each only public fields of
 * one type T, plus a scroll rect data-source contract and its callback delegates.
 */
using UnityEngine;

[System.Serializable]
public class StructPos<T>
{
	public T x;
	public T y;

	public StructPos(){}
}
[System.Serializable]
public class StructRect<T>
{
	public T x;
	public T y;
	public T width;
	public T height;

	public StructRect(){}
}

[System.Serializable]
public class StructColor<T>
{
	public T red;
	public T green;
	public T blue;
	public T alpha;
	
	public StructColor(){}
}

namespace GalvaTor
{
/// <summary>
/// A data source gives the scroller its item count, the size of the item at dataIndex, and the view
/// for that item in a given cell.
/// </summary>
public interface ICustom_Scrollrect
{
    int Custom_Scrollrect_GetItemCount(Custom_Scrollrect scroller);
    float Custom_Scrollrect_GetItemSize(Custom_Scrollrect scroller, int dataIndex);
    Custom_Scrollrect_Item GetItem(Custom_Scrollrect scroller, int dataIndex, int cellIndex);
}
public delegate void OnScrollerScrolled(Custom_Scrollrect scroller, float position_ratio, float position_scroll);
public delegate void OnScrollerSnapped(Custom_Scrollrect scroller, int cellIndex, int dataIndex);
public delegate void OnItemActiveChanged(Custom_Scrollrect_Item cellView);
}
