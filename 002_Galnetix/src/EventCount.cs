/*
 * Changes a script counter: the first target slot picks the counter, the first action slot gives
 * the amount, and the action kind chooses ManagerScript's CountMinus, CountSet or CountPlus.
 * Unlike the object events, no serial or page is read.
 */
using GalvaTor;
using static GalvaTor.Data.Script;
using UnityEngine;

public class EventCount
{
    public void RunEvent(LineEvent eventline)
    {
        int targetIndex = (int)eventline.m_Target[0];

        switch (eventline.m_Action.info.eInfoEnum)
        {
            case Script_Action.Minus:
                int value_0 = (int)eventline.m_Action[0];
                ManagerScript.m_Instance.CountMinus(targetIndex, value_0);
                break;

            case Script_Action.Set:
                int value_1 = (int)eventline.m_Action[0];
                ManagerScript.m_Instance.CountSet(targetIndex, value_1);
                break;

            case Script_Action.Plus:
                int value_2 = (int)eventline.m_Action[0];
                ManagerScript.m_Instance.CountPlus(targetIndex, value_2);
                break;
        }
    }
}
