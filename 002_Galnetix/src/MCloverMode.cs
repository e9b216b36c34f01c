/*
 * Singleton that applies clover count changes to a player's total and, when a team counter exists,
 * to the team total. A negative change also shows a drop effect at the player. The effect comes
 * from a pool, or is newly instantiated when the pool gives none, and it returns itself through
 * RecycleDropCloverEffect when its clip ends.
 */
using UnityEngine;

public class MCloverMode : MonoBehaviour 
{
    public GameObject m_cloverDropEffectPrefab;
    private static MCloverMode m_instance;
    public static MCloverMode Instance { get { return m_instance; } }

    private MPool<MDropCloverEffect> m_dropCloverEffectPool = new MPool<MDropCloverEffect>(2);

    // ---------------------------------------------------------------
    //@ Constructor
    // ---------------------------------------------------------------
    public MCloverMode()
    {
        // Set in the constructor, so Instance refers to the most recently constructed component.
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
        // Only a loss shows the effect; zero or positive counts just update the numbers.
        if (count < 0)
        {
            GetDropCloverEffect(player.m_visualObejctTransform.position);
        }

        GameUIManager.Instance.m_Information.Sum_PlayerCount(player.m_UID, count);
        if (GameUIManager.Instance.m_Information.m_CountTeam != null)
        {
            GameUIManager.Instance.m_Information.m_CountTeam.Sum_Count(player.m_teamIndex, count);
        }

    }


    // 플레이어가 이펙트를 발동한다 
    public void GetDropCloverEffect(Vector3 position)
    {
        MDropCloverEffect dropCloverEffect = m_dropCloverEffectPool.Get();
        // A null from the pool means no free effect, so a new one is made from the prefab.
        if (dropCloverEffect == null)
        {
            dropCloverEffect = Instantiate(m_cloverDropEffectPrefab, Vector3.zero, Quaternion.identity).GetComponent<MDropCloverEffect>();
        }

        dropCloverEffect.SetPosition(position);
    }


    public void RecycleDropCloverEffect(MDropCloverEffect dropCloverEffect)
    {
        m_dropCloverEffectPool.Add(dropCloverEffect);
    }

}
