/*
 * A kick attack that lunges forward and then steps back. On skill success the monster turns to its
 * target and plays the first attack animation. OnKick then waits m_delayGo and aborts if the skill
 * was cancelled. Otherwise it lunges m_distanceGo tiles at m_pushSpeedGo, damages the tile ahead,
 * waits a delay that depends on direction, plays the second animation, and slides back
 * m_distanceBack tiles at m_pushSpeedBack. The end of the second animation finishes the skill.
 * m_isSkillMove is held from the start of the lunge to the end of the retreat, so the monster
 * ignores damage throughout, and a hit taken during the first wait cancels the kick.
 */
using System.Collections;
using UnityEngine;

public class Monster033 : MonsterHaveSkill
{
    public Monster033()
    {
        // Defaults: lunge 2 tiles at 15 units per second, retreat 1 tile at 7.5. The wait before
        // the retreat is 0.25 seconds horizontally and 0.5 seconds vertically.
        m_distanceGo = 2;
        m_distanceBack = 1;
        m_pushSpeedGo = 15f;
        m_pushSpeedBack = 7.5f;
        m_delayGo = 0.5f;
        m_delayBackHorizontal = 0.25f;
        m_delayBackVertical = 0.5f;
    }

    private bool m_isSkillMove;
    public int m_distanceGo;
    public int m_distanceBack;
    public float m_pushSpeedGo;
    public float m_pushSpeedBack;
    public float m_delayGo;
    public float m_delayBackHorizontal;
    public float m_delayBackVertical;

    /// <summary>
    /// Example: Left returns m_delayBackHorizontal (0.25 by default) and Up returns
    /// m_delayBackVertical (0.5 by default).
    /// </summary>
    public float GetDelayBack(PririRix.MDirection.Direction direction)
    {
        if (PririRix.MDirection.IsHorizontal(direction))
        {
            return m_delayBackHorizontal;
        }
        return m_delayBackVertical;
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
            // Without a target the ready event does nothing.
            m_skill.SkillAction();
        }
    }

    void OnSkillSuccess()
    {
        StopAI();
        m_isPlaySkill = true;

        //타겟 방향으로 변경
        PririRix.MDirection.Direction tempDirection = GetDirectionFromTarget(m_actionTarget);
        // A None direction keeps the current facing.
        if (tempDirection != PririRix.MDirection.Direction.None)
        {
            m_currentDirection = tempDirection;
        }

        //모션 재생
        PlayAnimation(
            string.Format(
                "Attack_{0}_1",
                PririRix.MDirection.GetMotionName(m_currentDirection, false)));

        //처리
        StartCoroutine(OnKick(m_currentDirection));
    }

    /// <summary>
    /// Clears the skill, starts the cooldown and restarts the AI. It runs from the end of the
    /// second animation or from a hit during the first wait.
    /// </summary>
    void OnAttackComplete()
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
        // Only hits during the initial m_delayGo wait can cancel. After that m_isSkillMove stays
        // true, including during the wait before the retreat.
        if (m_isPlaySkill && !m_isSkillMove)
        {
            OnAttackComplete();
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

    IEnumerator OnKick(PririRix.MDirection.Direction direction)
    {
        //전진 모션 대기
        yield return new WaitForSeconds(m_delayGo);

        //판단 코드
        if (!m_isPlaySkill)
        {
            yield break;
        }

        //전진 이동
        m_isSkillMove = true; //스킬 사용으로 넉백 처리
        yield return StartCoroutine(PushMove(direction, m_distanceGo, m_pushSpeedGo));
        //전방 타일 데미지 처리
        AttackDamage(m_position + direction);

        //후진 모션 대기
        yield return new WaitForSeconds(GetDelayBack(direction));
        //후진 이동
        PlayAnimation(
            string.Format(
                "Attack_{0}_2",
                PririRix.MDirection.GetMotionName(m_currentDirection, false)),
            OnAttackComplete);
        // The retreat uses the opposite direction at m_pushSpeedBack, which is half the lunge
        // speed by default.
        yield return StartCoroutine(PushMove(PririRix.MDirection.Inverse(direction), m_distanceBack, m_pushSpeedBack));
        // Cleared only after the retreat, so damage is skipped for the whole kick.
        m_isSkillMove = false;
    }

    public override void LoadPosition()
    {
        // Suppressed during the skill, so a blocked move leaves the monster where it stopped.
        if (m_isPlaySkill)
        {
            return;
        }
        base.LoadPosition();
    }

    /// <summary>
    /// Trace with speed 15 at 60 fps: each step is 0.25, starting from x 0 with the target tile at
    /// 1. At x 0.75 the next x is 1.0, so the count becomes 1; distance 2 is not reached, so the
    /// target becomes 2. At x 1.75 the next x is 2.0 and the count reaches 2, so the sprite snaps
    /// to round(1.75) = 2 and the move ends.
    /// </summary>
    IEnumerator PushMove(PririRix.MDirection.Direction direction, int distance, float speed)
    {
        int currentDistance = 0; //체크용으로 사용
        //방향에 맞게 다음 타일 이동처리
        m_position += direction;

        //위치 이동처리
        Vector2 directionVector = PririRix.MDirection.GetVector(direction);
        while (true)
        {
            Vector2 pos = directionVector
                * speed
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
                    // Only the coordinate on the movement axis is rounded.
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
        // Passes once the next sprite position reaches the target tile along the movement axis.
        // Directions other than these four give false.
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
        // Depth is updated at each crossing, and death stops the move.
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
    /// The map query includes this monster's collider mask and forced-move area.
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
