/*
 * A ToggleGroup that keeps its toggles in an index-addressed array and reports selection changes
 * on the next Update. Each toggle listener calls ValueChanged, which compares the new state with
 * the last synced state and sets m_ValueChanged. When a toggle turns on, ValueChanged also
 * switches the others off. Update then fires the OnChanged subscribers and resyncs the saved
 * states. With m_OnlySelectView set, it also hides every toggle but the selected one, or shows all
 * of them when none is on. Toggles come from the inspector array or from CreateToggle, and
 * AddListener rebinds the listeners before it subscribes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Radio : ToggleGroup
{
	Transform _transform;
	public Transform m_transform{get{if(_transform == null){_transform = transform;}return _transform;}}

	public Toggle[] m_ToggleArray;
	/// <summary>
	/// When true, only the selected toggle stays visible after each processed change.
	/// </summary>
	public bool m_OnlySelectView;

	/// <summary>
	/// The state each toggle had at the last sync; ValueChanged compares new states against it.
	/// </summary>
	bool[] m_OldToggleCheck;
	bool m_ValueChanged;

	/// <summary>
	/// Returns the index of the first toggle that is on, or -1 when none is on or every slot is
	/// null.
	/// </summary>
	public int on_index
	{
		get
		{
			for(int i = 0; i < m_ToggleArray.Length; i++)
			{
				if(m_ToggleArray[i] != null && m_ToggleArray[i].isOn == true)
				{
					return i;
				}
			}
			return -1;
		}
		set
		{
			// Negative values and an empty array are ignored; turning a toggle on here leads
			// ValueChanged, if its listener is set, to switch the others off.
			if(value < 0)
			{
				return;
			}
			if(m_ToggleArray.Length == 0)
			{
				return;
			}
			Debug.Log(name + " : " + value);
			m_ToggleArray[value].isOn = true;
		}
	}

	private event OnChanged m_OnChanged;
	public delegate void OnChanged();

	void Update()
	{
		Process_ValueChanged();
	}
	/// <summary>
	/// The flag is cleared before the callbacks run, so a change raised inside a callback is
	/// handled on a later Update.
	/// </summary>
	void Process_ValueChanged()
	{
		if(m_ValueChanged == false)
		{
			return;
		}
		m_ValueChanged = false;

		if(m_OnChanged != null)
		{
			m_OnChanged();
		}

		OnlySelectView();
	}

	void SetListener()
	{
		// This rebuilds the old-state array; RemoveAllListeners keeps repeated calls from stacking
		// ValueChanged listeners on a toggle.
		m_OldToggleCheck = new bool[m_ToggleArray.Length];
		// --All
		for(int i = 0; i < m_ToggleArray.Length; i++)
		{
			// A copy of i, so each closure keeps its own index.
			int index = i;
			if(m_ToggleArray[index] == null)
			{
				continue;
			}
			m_ToggleArray[index].onValueChanged.RemoveAllListeners();
			m_ToggleArray[index].onValueChanged.AddListener(delegate(bool arg0) 
			{
				ValueChanged(index, m_ToggleArray[index].isOn);
			});

			m_OldToggleCheck[index] = m_ToggleArray[index].isOn;
		}
	}

	// 값이 변경되었는지(비교), 그래서 Update 처리해 주어야지 실제로 OnChanged 전달이 됨.
	void ValueChanged(int index, bool value)
	{
		// A missing or too-short state array counts as off. Each call overwrites the flag rather
		// than combining it, so the last event before Update decides.
		bool old = m_OldToggleCheck != null && index < m_OldToggleCheck.Length && m_OldToggleCheck[index];
		m_ValueChanged = !(old == value);

		// Single selection is enforced by hand: turning one toggle on switches off every other
		// non-null toggle, and each of those raises its own ValueChanged.
		if(value == true)
		{
			for(int i = 0; i < m_ToggleArray.Length; i++)
			{
				if(i != index && m_ToggleArray[i] != null)
				{
					m_ToggleArray[i].isOn = false;
				}
			}
		}
	}

	void OnlySelectView()
	{
		// 현재 상태 동기화
		if(m_OldToggleCheck == null || m_OldToggleCheck.Length != m_ToggleArray.Length)
		{
			m_OldToggleCheck = new bool[m_ToggleArray.Length];
		}
		for(int i = 0; i < m_ToggleArray.Length; i++)
		{
			m_OldToggleCheck[i] = m_ToggleArray[i] != null && m_ToggleArray[i].isOn;
		}

		// --SelectView
		if(m_OnlySelectView == false)
		{
			return;
		}

		// With no selection every toggle is shown; otherwise only the selected toggle stays
		// active.
		if(on_index < 0)
		{
			for(int i = 0; i < m_ToggleArray.Length; i++)
			{
				if(m_ToggleArray[i] != null)
				{
					m_ToggleArray[i].gameObject.SetActive(true);
				}
			}
		}
		else
		{
			for(int i = 0; i < m_ToggleArray.Length; i++)
			{
				if(m_ToggleArray[i] != null)
				{
					m_ToggleArray[i].gameObject.SetActive(on_index == i);
				}
			}
		}
	}

	public void CreateToggle(string path, int index, string name = "")
	{
		// Loads the prefab from Resources, names the copy, parents it under this group and sets
		// its scale to 1.
		Transform t = Instantiate(Resources.Load<GameObject>(path).transform);
		t.name = name;
		t.SetParent(m_transform);
		GalvaTor.Util.m_Instance.Set_RectTransform_Scale(t.GetComponent<RectTransform>(), 1.0f, 1.0f);

		Toggle toggle = t.GetComponent<Toggle>();
		toggle.group = this;

		RegisterToggle(toggle);

		// The array grows to index+1 when needed and the old entries are copied; gaps stay null,
		// and the loops skip them. For example, index 3 on a two-slot array gives [t0, t1, null,
		// new].
		if(m_ToggleArray == null)
		{
			m_ToggleArray = new Toggle[index + 1];
			m_ToggleArray[index] = toggle;
			m_ToggleArray[index].onValueChanged.AddListener(delegate(bool arg0) 
			{
				ValueChanged(index, m_ToggleArray[index].isOn);

			});
		}
		else if(m_ToggleArray.Length <= index)
		{
			Toggle[] Temps = new Toggle[index + 1];
			Array.Copy(m_ToggleArray, Temps, m_ToggleArray.Length);
			Temps[index] = toggle;
			Temps[index].onValueChanged.AddListener(delegate(bool arg0) 
			{
				ValueChanged(index, m_ToggleArray[index].isOn);
			});
			m_ToggleArray = Temps;
		}
		else 
		{
			m_ToggleArray[index] = toggle;
			m_ToggleArray[index].onValueChanged.AddListener(delegate(bool arg0) 
			{
				ValueChanged(index, m_ToggleArray[index].isOn);
			});
		}

		// Every Text child, inactive ones included, gets the name as its label.
		foreach (Text text in m_ToggleArray[index].transform.GetComponentsInChildren<Text>(true))
		{
			text.text = name;
		}
	}

	public void AddListener(OnChanged onvaluechanged)
	{
		// The listeners are rebound before subscribing; earlier subscribers stay, because the
		// event is only ever added to.
		SetListener();

		m_OnChanged += onvaluechanged;
	}
}
