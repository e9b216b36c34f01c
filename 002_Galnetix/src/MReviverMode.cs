/*
 * Singleton that adds a count change to the player's total in the game UI and, when a team counter
 * exists, to the team total. Unlike the clover mode, it shows no effect for losses. Instance is
 * set in the constructor, so it points to the most recently constructed component.
 */
using UnityEngine;

public class MReviverMode : MonoBehaviour 
{
    private static MReviverMode m_instance;
    public static MReviverMode Instance { get { return m_instance; }}

    // ---------------------------------------------------------------
    //@ Constructor
    // ---------------------------------------------------------------
    public MReviverMode()
    {
        m_instance = this;
    }

    // ---------------------------------------------------------------
    //@ Public
    // ---------------------------------------------------------------

    public void Init()
    {
    }

    public void AddCount(MPlayer player, int count)
    {
        GameUIManager.Instance.m_Information.Sum_PlayerCount(player.m_UID, count);
        if (GameUIManager.Instance.m_Information.m_CountTeam != null)
        {
            GameUIManager.Instance.m_Information.m_CountTeam.Sum_Count(player.m_teamIndex, count);
        }

    }

}
