/*
 * Plays, through SoundManager, the sound named by the chosen enum member's text.
 */
using UnityEngine;

public class MUISound : MonoBehaviour
{
    public enum SoundFileName
    {
        //효과음	
        ef_001,//coin_full
        ef_002,//coin_reload
    }
    public SoundFileName m_SoundFileName;

    public void PlaySound()
    {
        SoundManager.Instance.PlaySound(m_SoundFileName.ToString());
    }
}
