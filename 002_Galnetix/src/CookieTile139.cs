/*
 * Acts as a pressure button that stays pressed while any non-item object stands on it. OnEnter and
 * OnExit keep a count of occupants, and OnSetButton changes the animation only when the pressed
 * state actually changes, reporting completion to the script manager on each press.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CookieTile139 : MAnimationTile
{
    int m_enterCount;
    bool m_isEnterButton;

    public override void OnEnter(UnityEngine.Object obj)
    {
        if( obj is MItem )  return;

        ++m_enterCount;

        // For example, two units enter (count 2), one leaves (count 1, still pressed), and the
        // other leaves (count 0, released).
        if (m_enterCount <= 0) return;

        OnSetButton(true);
    }

    public override void OnExit(UnityEngine.Object obj)
    {
        if( obj is MItem )  return;

        --m_enterCount;

        if (m_enterCount > 0) return;

        OnSetButton(false);
    }

    void OnSetButton(bool value)
    {
        if (m_isEnterButton == value) return;
        m_isEnterButton = value;
        
        if (m_isEnterButton == true)
        {
            PlayAnimation("Action", null);
            MScriptManager.Instance.ScriptSpaceActionComplete(this);
        }
        else
        {
            PlayAnimation("Idle", null);
        }
    }

    /// <summary>
    /// Rebuilds the occupancy once a second from the units, block and bubble at m_position instead
    /// of using the enter and exit count.
    /// </summary>
    IEnumerator EnterCheck()
    {
        while( true )
        {
            yield return new WaitForSeconds( 1 );

            int unitCount = 0;
            List<MUnit> units = new List<MUnit>();
            if( MUnitManager.Instance.GetUnit( ref units, m_position ) == true )
            {
                unitCount += units.Count;
            }

            if (MBlockManager.Instance.GetBlock(m_position) != null)  ++unitCount;
            if( MBubbleManager.Instance.GetBubble(m_position) != null ) ++unitCount;

            if (unitCount > 0)
            {
                OnSetButton(true);
            }
            else
            {
                OnSetButton(false);
            }
        }
    }
}
