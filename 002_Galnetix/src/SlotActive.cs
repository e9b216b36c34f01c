/*
 * Models one active item slot: the item kind, counts of cash and non-cash copies, and a cooldown.
 * OnClickSlot checks that the slot can be used. It then sends a use request through MGameManager,
 * taking non-cash copies first. OnUseItem takes one copy off the chosen count and restarts the
 * cooldown. AddItem replaces the stored item when a different one arrives.
 */
using UnityEngine;

public class SlotActive
{
    public MItem.Item m_item = MItem.Item.None;
    public int m_cashCount = 0;
    public int m_nonCashCount = 0;

    /// <summary>
    /// Total copies held, cash and non-cash together.
    /// </summary>
    public int m_count { get { return m_cashCount + m_nonCashCount; } }

    /// <summary>
    /// Seconds of cooldown left; CheckCoolTime can leave it slightly below zero.
    /// </summary>
    public float m_cooltime = 0;
    public float m_base_cooltime = 0;


    private int m_index = 0;
    public SlotActive(int index, float baseCooltime)
    {
        m_index = index;
        m_base_cooltime = baseCooltime;
    }

    /// <summary>
    /// The slot is usable only when control is allowed, the owner may use this item, an item is
    /// set, copies remain and no cooldown is left.
    /// </summary>
    public bool IsCanUseSlot()
    {
        if(!MGameManager.Instance.IsCanControll())
        {
            return false;
        }

        if(!MGameManager.Instance.m_owner.IsUseSlotItem(m_item))
        {
            return false;
        }

        if(m_item == MItem.Item.None)
        {
            return false;
        }

        if(m_count <= 0)
        {
            return false;
        }

        if (m_cooltime > 0)
        {
            return false;
        }

        return true;
    }

    public void OnUseItem(bool isCash)
    {
        if (isCash)
        {
            if (m_cashCount > 0)
            {
                m_cashCount--;

				// Cash use is recorded only for slots 0, 1 and 2; slot 3 is never recorded.
				if (m_index == 0 || m_index == 1 || m_index == 2)
				{
					MGameManager.Instance.SaveCountUseCashItem (m_item);
				}
            }
            else
            {
                Debug.LogError("케쉬아이템이 없는데 뭐라는거야!!");
            }
        }
        else
        {
            if (m_nonCashCount > 0)
            {
                m_nonCashCount--;
            }
            else
            {
                Debug.LogError("논케쉬아이템이 없는데 뭐라는거야!!");
            }
        }
        // The cooldown restarts even when the chosen count was already empty and an error was
        // logged.
        m_cooltime = m_base_cooltime;
    }

    public void OnClickSlot()
    {
		if (!IsCanUseSlot())
		{
			return;
		}

        bool isCash;
        // Non-cash copies go first: 1 non-cash and 2 cash sends isCash false; the counts do not
        // change here.
        if (m_nonCashCount > 0)
        {
            isCash = false;
        }
        else if (m_cashCount > 0)
        {
            isCash = true;
        }
        else
        {
            // 에러
            Debug.LogError("아이템 없어서 몬쓴는데 뭐라는거야!!");
            return;
        }

        MGameManager.Instance.SendUseSlotItem(MGameManager.Instance.m_owner, m_index, m_item, isCash);
    }

    public void AddItem(MItem.Item item, bool isCash)
    {
        // A different item resets both counts: a slot with 2 cash of A given a non-cash B ends as
        // B with 0 cash and 1 non-cash.
        if(m_item != item)
        {
            m_item = item;
            m_cashCount = 0;
            m_nonCashCount = 0;
        }
        
        if (isCash)
        {
            m_cashCount++;
        }
        else
        {
            m_nonCashCount++;
        }
    }

    public void SetCoolTime(float time)
    {
        // Overwrites the remaining cooldown without checking the base value.
        m_cooltime = time;
    }

    /// <summary>
    /// Returns true when the slot was cooling at the start of this tick, even if this tick ends the
    /// cooldown.
    /// </summary>
    public bool CheckCoolTime(float deltaTime)
    {
        if (m_cooltime > 0)
        {
            m_cooltime -= deltaTime;
            return true;
        }
        return false;
    }
}
