/*
 * Acts as a hiding spot that objects can get into: entering lowers the object's visible level by
 * one and exiting raises it by one. Each entry plays an enter animation, with a sound for players.
 */
using UnityEngine;
using System.Collections.Generic;

public class CookieObject037 : MAnimationObject
{
    private List<Object> m_hideObjectList = new List<Object>();

    public override void Init()
    {
        m_isCanGetIn = true;
        base.Init();
    }

    public override void OnEnter(UnityEngine.Object obj)
    {
        m_hideObjectList.Add(obj);

        if (obj is MPlayer)
            SoundManager.Instance.PlaySound("battle_ef_004");

        PlayAnimation("Action", OnFinishEnterAction);

        // obj must be an MSpace for this cast. A dead one is still listed and animated, but its
        // visibility is not changed.
        MSpace space = ((MSpace)obj);
        if (!space.m_alive)
        {
            return;
        }

        space.AddVisibleLevel(-1);
    }
    
    public override void OnExit(UnityEngine.Object obj)
    {
        m_hideObjectList.Remove(obj);

        MSpace space = ((MSpace)obj);
        if (!space.m_alive)
        {
            return;
        }

        space.AddVisibleLevel(1);
    }

    void OnFinishEnterAction()
    {
        PlayAnimation("Idle", null);
    }
}
