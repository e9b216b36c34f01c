/*
 * A monster whose skill dashes it toward its target and then hits the tile in front. When the
 * skill is ready it only fires if there is a target. On success the AI stops, the monster turns to
 * the target and plays its attack animation, and after m_motionDelay OnPush starts the dash.
 * PushMove moves the logical tile ahead of the sprite and decides whether to stop each time the
 * sprite reaches that tile. The monster takes no damage during the dash, and a hit taken before
 * the dash begins cancels the skill.
 */
using System.Collections;
using UnityEngine;

public class Monster029 : MonsterHaveSkill
{
    /// <summary>
    /// True only while PushMove runs. It blocks damage and stops hits from cancelling the skill.
    /// </summary>
    private bool m_isSkillMove;
    /// <summary>
    /// Number of tiles the dash covers; the default is 1.
    /// </summary>
    public int m_distance;//밀리는거리
    /// <summary>
    /// Seconds between the start of the attack animation and the start of the dash.
    /// </summary>
    public float m_motionDelay;

    public Monster029()
    {
        m_distance = 1;
        m_motionDelay = 0.5f;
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
            // With no target the ready event is ignored.
            m_skill.SkillAction();
        }
    }

    void OnSkillSuccess()
    {
        StopAI();
        m_isPlaySkill = true;

        //타겟 방향으로 변경
        PririRix.MDirection.Direction tempDirection = GetDirectionFromTarget(m_actionTarget);
        // None keeps the previous facing.
        if (tempDirection != PririRix.MDirection.Direction.None)
        {
            m_currentDirection = tempDirection;
        }

        //모션 재생
        PlayAnimation(
            string.Format(
                "Attack_{0}",
                PririRix.MDirection.GetMotionName(m_currentDirection, false)),
            OnAttack2Complete);

        //처리
        StartCoroutine(
            OnPush(m_currentDirection, m_distance, m_motionDelay));
    }

    /// <summary>
    /// Ends the skill, starts the cooldown and resumes the AI. It runs when the attack animation
    /// finishes or when a hit arrives before the dash, so the end of the skill is tied to the
    /// animation rather than to the dash.
    /// </summary>
    void OnAttack2Complete()
    {
        m_isPlaySkill = false;
        m_skill.SkillCoolTime();
        StartAI();
    }

    void AttackDamage(Point2D point)
    {
        //데미지 처리
        if (!MMapManager.Instance.IsInWorld(point))
        {
            return;
        }

        MUnitManager.Instance.OnDamage(m_attack, point, true, false, false);
    }

    #endregion

    public override void OnDamage(MAttack attack)
    {
        // A hit during the windup ends the skill at once. OnPush then sees m_isPlaySkill false and
        // drops the dash. The hit itself still goes to the base handler.
        if (m_isPlaySkill && !m_isSkillMove)
        {
            OnAttack2Complete();
        }
        base.OnDamage(attack);
    }

    protected override bool IsSkipDamage()
    {
        //밀리는 동안에는 데미지를 입지 않는다
        if (m_isSkillMove)
        {
            return true;
        }
        return false;
    }

    IEnumerator OnPush(PririRix.MDirection.Direction direction, int distance, float delay = 0)
    {
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }
        // Catches a skill cancelled during the delay.
        if (!m_isPlaySkill)
        {
            yield break;
        }
        m_isSkillMove = true; //스킬 사용으로 넉백 처리
        yield return StartCoroutine(PushMove(direction, distance));

        m_isSkillMove = false;
        //밀린후 공격 처리
        AttackDamage(m_position + m_currentDirection);
    }

    public override void LoadPosition()
    {
        // While the skill plays, LoadPosition does nothing, so the call made in IsCheckArrived
        // leaves the monster on the tile where it stopped.
        if (m_isPlaySkill)
        {
            return;
        }
        base.LoadPosition();
    }

    /// <summary>
    /// m_position jumps to the next tile at once, and the sprite moves 10 units per second to catch
    /// up. Example at 60 fps with distance 1: each step is about 0.167. From x 0.9 the next x is
    /// about 1.07, which is at or past 1, so the count becomes 1 and matches distance. The sprite
    /// is then snapped to round(0.9) = 1 before that frame's Translate runs. A distance of 0 or
    /// less never matches the count, so only a block or death stops the move.
    /// </summary>
    IEnumerator PushMove(PririRix.MDirection.Direction direction, int distance)
    {
        int currentDistance = 0; //체크용으로 사용
        //방향에 맞게 다음 타일 이동처리
        m_position += direction;

        //위치 이동처리
        Vector2 directionVector = PririRix.MDirection.GetVector(direction);
        while (true)
        {
            Vector2 pos = directionVector
                * 10f
                * Time.deltaTime;

            Vector2 position = m_transform.position;
            Vector2 nextPosition = position + pos;

            //충돌체크를 할수 있는지 확인
            if (IsCanCheckArrived(nextPosition, direction))
            {
                //도착여부 체크
                currentDistance += 1;
                //여기서 정지해야하는 지 체크
                if (IsCheckArrived(direction) || currentDistance == distance)
                {
                    //도착처리
                    Vector3 finalPos = m_transform.position;
                    // Rounding happens only on the axis of movement; the other coordinate keeps
                    // its value.
                    if (PririRix.MDirection.IsHorizontal(direction))
                    {
                        finalPos.x = Mathf.RoundToInt(finalPos.x);
                    }
                    else
                    {
                        finalPos.y = Mathf.RoundToInt(finalPos.y);
                    }
                    //위치를 보정 종료!
                    m_transform.position = finalPos;

                    yield break;
                }

                //다음 이동 타일 처리
                m_position += direction;
            }

            m_transform.Translate(pos);

            yield return null;
        }
    }

    bool IsCanCheckArrived(Vector2 nextPosition, PririRix.MDirection.Direction direction)
    {
        // The test passes once the sprite's next position reaches or passes the target tile's
        // coordinate on the axis of movement. Any direction other than the four listed returns
        // false.
        switch (direction)
        {
            case PririRix.MDirection.Direction.Right:
                if (nextPosition.x >= m_position.X)
                {
                    return true;
                }
                break;

            case PririRix.MDirection.Direction.Left:
                if (nextPosition.x <= m_position.X)
                {
                    return true;
                }
                break;

            case PririRix.MDirection.Direction.Up:
                if (nextPosition.y >= m_position.Y)
                {
                    return true;
                }
                break;

            case PririRix.MDirection.Direction.Down:
                if (nextPosition.y <= m_position.Y)
                {
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// 정지해야하는지 체크
    /// </summary>
    bool IsCheckArrived(PririRix.MDirection.Direction direction)
    {
        // SetDepth runs at every tile crossing. A dead monster stops at once.
        SetDepth();
        if (!m_alive)
        {
            return true;
        }

        //이동 가능한지 체크
        if (!IsCanMove(direction))
        {
            LoadPosition();
            return true;
        }

        //밀기를 계속해야함!
        return false;
    }

    /// <summary>
    /// The map query uses this monster's own collider mask and forced-move area.
    /// </summary>
    public bool IsCanMove(PririRix.MDirection.Direction direction)
    {
        //밀기가 되는 조건을 체크한다.
        if (!MMapManager.Instance.IsCanMoveDirection(
            m_position,
            direction,
            m_canMoveCollider,
            m_forceMoveArea))
        {
            return false;
        }

        return true;
    }
}
