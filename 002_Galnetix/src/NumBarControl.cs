/*
 * Holds an integer clamped to [m_Min, m_Max], shows it in an optional text and switches on the
 * first m_Value tiles. Every change goes through Reflash.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumBarControl : MonoBehaviour
{
	public GameObject m_Bar;
	public UnityEngine.UI.Text m_ValeuView;
	public int m_Max = 1;
	public int m_Min = 0;
	int m_Value = 0;
	public List<GameObject> m_Tile;
	/// <summary>
	/// Clamping happens after the change, so SumValue(10) with max 5 ends at 5. Example: value 3
	/// with five tiles activates tiles 0–2.
	/// </summary>
	public void Reflash()
	{
		if (m_Value < m_Min)
		{
			m_Value = m_Min;
		}
		if (m_Value > m_Max)
		{
			m_Value = m_Max;
		}

		if (m_ValeuView != null)
		{
			m_ValeuView.text = string.Empty + m_Value;
		}

		int l_Max = m_Value;

		for (int ii = 0; ii < m_Tile.Count; ii++)
		{
			if (ii < l_Max)
			{
				m_Tile[ii].SetActive(true);
			}
			else {
				m_Tile[ii].SetActive(false);
			}
		}
	}

	public void SumValue(int value)
	{
		m_Value += value;
		Reflash();
	}

	public void MinusValue(int value)
	{
		m_Value -= value;
		Reflash();
	}

	public void SetValue(int value)
	{
		m_Value = value;
		Reflash();
	}

	public int getValeu()
	{
		return m_Value;
	}

	public void OnButtonLeft()
	{
		MinusValue(1);
	}

	public void OnButtonRight()
	{
		SumValue(1);
	}
}
