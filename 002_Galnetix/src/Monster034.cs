/*
 * Fires missiles in all directions. On skill success the AI stops, the monster turns to its target
 * and plays the attack animation, whose end clears the skill, starts the cooldown and resumes the
 * AI. Half a second after the skill starts, eight missiles launch from the monster's tile.
 */
using System.Collections;
using UnityEngine;

public class Monster034 : MonsterHaveSkill
{
    /// <summary>
    /// Needs at least eight entries, because ShotMissile indexes 0 through 7.
    /// </summary>
    public Missile[] m_missiles;

    public Monster034()
    {}

    public override void Init()
    {
        base.Init();

        m_skill.m_onSkillReady += OnSkillReady;
        m_skill.m_onSkillSuccess += OnSkillSuccess;
    }

    #region 스킬 설정

    void OnSkillReady()
    {
        if (m_actionTarget != null)
        {
            m_skill.SkillAction();
        }
    }

    void OnSkillSuccess()
    {
        StopAI();
        m_isPlaySkill = true;

        //타겟 방향으로 변경
        PririRix.MDirection.Direction tempDirection = GetDirectionFromTarget(m_actionTarget);
        if (tempDirection != PririRix.MDirection.Direction.None)
        {
            m_currentDirection = tempDirection;
        }

        //모션 재생
        PlayAnimation(
            string.Format(
                "Attack_{0}",
                PririRix.MDirection.GetMotionName(m_currentDirection, false)),
            OnAttackComplete);

        //처리
        StartCoroutine(ShotMissile());
    }

    void OnAttackComplete()
    {
        m_isPlaySkill = false;
        m_skill.SkillCoolTime();
        StartAI();
    }

    IEnumerator ShotMissile()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 8; ++i)
        {
            // Missile i gets direction enum value i, launched from the tile the monster occupies
            // when the delay ends.
            m_missiles[i].OnPush(m_position, (PririRix.MDirection.Direction)(0 + i), m_attack);
        }
    }

    #endregion
}
