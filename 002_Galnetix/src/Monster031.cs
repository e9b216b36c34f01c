/*
 * A teleporting monster. On skill success it asks the map for a point within m_teleportDistance
 * and calls Teleport. Teleport stops the AI, stores the point and plays "In". After that, the
 * monster leaves its tile, waits one second, moves, plays "Out", and finally clears the skill
 * flag, notifies the script manager, starts the cooldown and resumes the AI. While m_isPlaySkill
 * is true, damage and player contact are ignored.
 */
using System.Collections;
using UnityEngine;

public class Monster031 : MonsterHaveSkill
{
    private Point2D m_teleportPoint;
    /// <summary>
    /// Passed to GetPointDistance as the search range; 7 by default.
    /// </summary>
    public int m_teleportDistance;

    public Monster031()
    {
        m_teleportDistance = 7;
    }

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
        m_isPlaySkill = true;

        //목표 지점을 다른곳으로 활성화 시킨다.
        Teleport(MMapManager.Instance.GetPointDistance(m_position,
            m_canMoveCollider, m_teleportDistance, m_forceMoveArea));
    }

    #endregion

    public override void OnDamage(MAttack attack)
    {
        if (m_isPlaySkill)
        {
            return;
        }
        base.OnDamage(attack);
    }

    void OnCompleteIn()
    {
        StartCoroutine(SkillTeleport());
    }

    public override void OnEnterPlayer(MPlayer player)
    {
        if (m_isPlaySkill)
        {
            return;
        }
        base.OnEnterPlayer(player);
    }

    IEnumerator SkillTeleport()
    {
        //위치 이동
        OnExitPosition(m_position);
        // For this one second the monster occupies no tile.
        yield return new WaitForSeconds(1f);
        ForceSetPosition(m_teleportPoint);
        OnEnterPosition(m_teleportPoint);

        PlayAnimation("Out", OnCompleteOut);
    }

    void OnCompleteOut()
    {
        m_isPlaySkill = false;

        //연출 끝 처리
        MScriptManager.Instance.ScriptSpaceTeleportComplete(this);

        //스킬 쿨 타임 시작
        m_skill.SkillCoolTime();
        StartAI();
    }

    /// <summary>
    /// When Teleport is called directly, m_isPlaySkill is left unchanged, yet OnCompleteOut still
    /// clears it and starts the skill cooldown.
    /// </summary>
    public override void Teleport(Point2D point)
    {
        StopAI();
        m_teleportPoint = point;
        //연출 나타나기
        PlayAnimation("In", OnCompleteIn);
    }
}
