/*
 * Defines an enemy object that takes hits in three stages and breaks after the last. Water hits
 * are accepted only while an idle clip plays. Each hit costs one HP and one point of the stage's
 * hit count and plays a Shot clip, or the Action clip when the count runs out. Clip values are
 * laid out as stage × 3, plus 0 for idle, 1 for shot and 2 for action, with Idle4 as the final
 * state.
 */
using UnityEngine;

public class CookieObject058 : MAnimationObject
{
    private enum Clip
    {
        Idle,
        Shot,
        Action,
        Idle2,
        Shot2,
        Action2,
        Idle3,
        Shot3,
        Action3,
        Idle4,

    }
    Clip m_currentClip;

    string[] ClipName = new string[ ] { "Idle", "Shot", "Action", "Idle2", "Shot2", "Action2", "Idle3", "Shot3", "Action3", "Idle4" };
    int m_eventIndex;
    int[] m_hitCountMax = new int[] { 2, 2, 2 };
    int m_hitCount;

    public override void Init()
    {
        base.Init();

        m_isEnemy = true;

        m_currentClip = Clip.Idle;
        m_hitCount = m_hitCountMax[m_eventIndex];

        m_eventIndex = 0;

        

        PlayAnimation(ClipName[0], null);

        _hpMax = m_base_hp;
        m_hp = m_hpMax;
        GameUIManager.Instance.MakeHPBar(this);
    }

    bool IsCanAction()
    {
        switch( m_currentClip )
        {
            case Clip.Idle:
            case Clip.Idle2:
            case Clip.Idle3:
                return true;
            default:
                return false;
        }
    }
    
    public override void OnEnterWater()
    {
        if( IsCanAction() == false )            return;
		
        Action();
    }
    
    public override void Action()
    {
        m_hitCount--;

		if( m_hp > 0 )
		{
			m_hp -= 1;
		}

        // In stage 1 (m_eventIndex 1), the first hit leaves m_hitCount at 1 and plays Shot2 (index
        // 4). The second hit reaches 0 and plays Action2 (index 5), after which OnFinishAction
        // moves to stage 2 with Idle3.
        if ( m_hitCount <= 0 )
        {
            SoundManager.Instance.PlaySound("event_ef_016");
            m_currentClip = (Clip)(m_eventIndex * 3 + 2);
            PlayAnimation(ClipName[(int)m_currentClip], OnFinishAction);
        }
        else
        {
            m_currentClip = (Clip)(m_eventIndex * 3 + 1);
            PlayAnimation(ClipName[(int)m_currentClip], OnFinishShot);
        }
    }

    void OnFinishAction()
    {
        // After the third Action, m_eventIndex 3 makes OnFinishShot play Idle4, which clears
        // m_isEnemy, and the object reports itself broken; earlier stages reload their hit count
        // instead.
        m_eventIndex++;

        OnFinishShot();

        if( m_eventIndex >= 3 )
        {
            MScriptManager.Instance.ScriptObjectBroken(this);
        }
        else
        {
            m_hitCount = m_hitCountMax[m_eventIndex];
        }
    }

    void OnFinishShot()
    {
        MScriptManager.Instance.ScriptSpaceActionComplete(this);

        Debug.Log("액션!!");

        m_currentClip = (Clip)(m_eventIndex * 3);

        PlayAnimation(ClipName[(int)m_currentClip], null);

        if( m_currentClip == Clip.Idle4 )	m_isEnemy = false;
    }
}
