/*
 * Holds one player's item slots: four active slots and a list of passive buff items. Two
 * UnityEvents tell listeners when the active slots or the buff list change. The constructor gives
 * every slot the base cooldown, which is 30 seconds in PVP and 0 otherwise. CoolTimeCheck advances
 * every slot's timer and fires a refresh only when a slot was still cooling.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;


public class Slot
{
    public SlotActive[] m_slotActive = new SlotActive[4];
    public List<MItem.Item> m_slotBuff = new List<MItem.Item>();

    /// <summary>
    /// Read only in Init, so a later change to isPVP does not change slots that already exist.
    /// </summary>
    private float m_cooltime
    {
        get
        {
            if (MGameManager.Instance.isPVP)
            {
                return 30;
            }
            return 0;
        }
    }

    UnityEvent _Slot_Refresh;
    /// <summary>
    /// Created on first access, so listeners can subscribe at any time.
    /// </summary>
    public UnityEvent m_Slot_Refresh
    {
        get
        {
            if (_Slot_Refresh == null)
            {
                _Slot_Refresh = new UnityEvent();
            }

            return _Slot_Refresh;
        }
    }

    UnityEvent _Passive_Refresh;
    public UnityEvent m_Passive_Refresh
    {
        get
        {
            if (_Passive_Refresh == null)
            {
                _Passive_Refresh = new UnityEvent();
            }

            return _Passive_Refresh;
        }
    }

    public Slot()
    {
        Init();
    }

    /// <summary>
    /// Removes all listeners from both events.
    /// </summary>
    public void Destroy()
    {
        m_Slot_Refresh.RemoveAllListeners();
        m_Passive_Refresh.RemoveAllListeners();
    }

    void Init()
    {
        for (int i = 0; i < m_slotActive.Length; i++)
        {
            m_slotActive[i] = new SlotActive(i, m_cooltime);
        }
    }

    /// <summary>
    /// Adds count copies to one slot and then fires a single refresh: count 3 means three AddItem
    /// calls and one event.
    /// </summary>
    public void AddItemActive(int index, MItem.Item item, bool isCash, int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            m_slotActive[index].AddItem(item, isCash);
        }
        m_Slot_Refresh.Invoke();
    }

    public void OnUseSlotItem(int index, bool isCash)
    {
        m_slotActive[index].OnUseItem(isCash);

        m_Slot_Refresh.Invoke();
    }

    /// <summary>
    /// Keeps the buff list free of duplicates; a repeat add returns without firing the event.
    /// </summary>
    public void AddItemBuff(MItem.Item item)
    {
        if(IsHaveBuffItem(item))
        {
            return;
        }

        m_slotBuff.Add(item);

        m_Passive_Refresh.Invoke();
    }

    /// <summary>
    /// Removes the first match; the refresh fires even when the item was not in the list.
    /// </summary>
    public void RemoveBuffItem(MItem.Item item)
    {
        m_slotBuff.Remove(item);

        m_Passive_Refresh.Invoke();
    }

    public bool IsHaveBuffItem(MItem.Item item)
    {
        for (int i = 0; i < m_slotBuff.Count; i++)
        {
            if (m_slotBuff[i] == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Refresh fires if any slot was cooling at the start of the tick: cooltime 0.01 with dt 0.02
    /// ends at -0.01 and refreshes; the next tick does not.
    /// </summary>
    public void CoolTimeCheck(float deltaTime)
    {
        bool isRefresh = false;

        for (int i = 0; i < m_slotActive.Length; i++)
        {
            if (m_slotActive[i].CheckCoolTime(deltaTime))
            {
                isRefresh = true;
            }
        }

        if (isRefresh)
        {
            m_Slot_Refresh.Invoke();
        }
    }
}
