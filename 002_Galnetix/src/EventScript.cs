
/// <summary>
/// Switches other script lines on or off, or sets their delay, in the bundles held by ManagerData,
/// then notifies ManagerScript of the change. The first target picks the list, 1 for
/// m_BundleConditionalList and 2 for m_BundleEventList, and the second and third targets index the
/// bundle and then its line.
/// </summary>
public class EventScript
{
    public EventScript()
    {

    }
    public void RunEvent(GalvaTor.Data.Script.LineEvent eventline)
    {
        int t1Get = (int)eventline.m_Target[0];
        int t2Get = (int)eventline.m_Target[1];
        int t3Get = (int)eventline.m_Target[2];

        // There is no default case, so any other action does nothing.
        switch (eventline.m_Action.info.eInfoEnum)
        {
            case GalvaTor.Script_Action.On:
                // A first target other than 1 or 2 changes no data, but Script_On is still called
                // with the same three values; Off and Delay follow the same pattern.
                if (t1Get == 1)
                {
                    GalvaTor.ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[t2Get].m_Array_Line[t3Get].m_InGameActive = true;
                }
                else if (t1Get == 2)
                {
                    GalvaTor.ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[t2Get].m_Array_Line[t3Get].m_InGameActive = true;
                }

                GalvaTor.ManagerScript.m_Instance.Script_On(t1Get, t2Get, t3Get);
                break;
            case GalvaTor.Script_Action.Off:
                if (t1Get == 1)
                {
                    GalvaTor.ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[t2Get].m_Array_Line[t3Get].m_InGameActive = false;
                }
                else if (t1Get == 2)
                {
                    GalvaTor.ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[t2Get].m_Array_Line[t3Get].m_InGameActive = false;
                }

                GalvaTor.ManagerScript.m_Instance.Script_Off(t1Get, t2Get, t3Get);
                break;

            case GalvaTor.Script_Action.Delay:
                // Delay takes its time from the second action position and writes it to whichever
                // line the targets select, before Script_Delay is called.
                float fDelayTime = (float)eventline.m_Action[1];

                if (t1Get == 1)
                {
                    GalvaTor.ManagerData.m_Instance.m_Data.m_Script.m_BundleConditionalList[t2Get].m_Array_Line[t3Get].m_Delay = fDelayTime;
                }
                else if (t1Get == 2)
                {
                    GalvaTor.ManagerData.m_Instance.m_Data.m_Script.m_BundleEventList[t2Get].m_Array_Line[t3Get].m_Delay = fDelayTime;
                }

                GalvaTor.ManagerScript.m_Instance.Script_Delay(t1Get, t2Get, t3Get);
                break;
        }
    }
}
