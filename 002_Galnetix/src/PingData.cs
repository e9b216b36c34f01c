/*
 * Shows a list of ping values as one rich-text line, tinting and enlarging each entry as its ping
 * grows; entries of -1 are left out. Instance returns the last constructed object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class PingData : MonoBehaviour {

    static PingData m_instance;
    public static PingData Instance
    {
        get
        {
            return m_instance;
        }
    }
    public Text m_text;
    public PingData()
    {
        m_instance = this;
    }

    Color[] colors = new Color[4]
    {
        Color.clear,
        Color.clear,
        Color.clear,
        Color.clear
    };

    public void SetPing(List<int> pings)
    {
        m_text.enabled = true;
        m_text.text = string.Empty;

        // The loop index doubles as the colors slot, so pings may hold at most four entries.
        for (int i = 0; i < pings.Count; i++)
        {
            int ping = pings[i];
            if (ping == -1)
                continue;

            m_text.text += string.Format("<size={3}><color={2}>{0} ping : {1}</color></size>, ", i, ping, GalvaTor.Util.m_Instance.RGBA2HexColor(GetColor(i, ping)), GetFontSize(ping));
        }
    }

    int GetFontSize(int ping)
    {
        if (ping < 50)
            return 15;

        // Grows one point per 10 past 50 and caps at 40: ping 200 gives 15 + 15 = 30, and ping 300
        // or more gives 40.
        int size = 15 + (int)((ping - 50) * 0.1f);
        if (size > 40)
            size = 40;

        return size;
    }

    Color GetColor(int id, int ping)
    {
        if (colors[id] == Color.clear)
            colors[id] = new Color();

        if (ping < 50)
        {
            colors[id].r = 1f;
            colors[id].g = 1f;
            colors[id].b = 1f;
            colors[id].a = 1f;
        }
        else
        {
            // Green and blue fade by 0.003 per unit past 50: ping 200 gives 0.55, and from about
            // 384 the rate clamps to 0, leaving pure red.
            float rate = 1f - (ping - 50) * 0.003f;
            if (rate < 0f)
                rate = 0f;

            colors[id].r = 1f;
            colors[id].g = rate;
            colors[id].b = rate;
            colors[id].a = 1f;
        }
        return colors[id];
    }
}
