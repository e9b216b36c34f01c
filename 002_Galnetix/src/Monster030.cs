/*
 * A dashing monster that also fires missiles when it dies. On skill success it stops its AI, turns
 * to the target, plays the attack animation and, after m_motionDelay, starts OnPush. PushMove
 * moves the tile position first and then slides the sprite at 10 units per second, stopping after
 * m_distance tiles or when blocked, and then the tile ahead is damaged. m_isSkillMove makes the
 * monster ignore damage during the slide, while a hit taken before the slide cancels the skill. On
 * death, four missiles are launched from its tile after half a second.
 */
using System.Collections;
using UnityEngine;

public class Monster030 : MonsterHaveSkill
{
    /// <summary>
    /// True only for the length of PushMove. It drives IsSkipDamage and keeps hits from cancelling
    /// the skill.
    /// </summary>
    private bool m_isSkillMove;
    /// <summary>
    /// Tiles to slide; 1 by default.
    /// </summary>
    public int m_distance;//밀리는거리
    /// <summary>
    /// Delay in seconds before the slide begins.
    /// </summary>
    public float m_motionDelay;
    /// <summary>
    /// Needs at least four entries, because ShotMissile indexes 0 through 3.
    /// </summary>
    public Missile[] m_missiles;

    public Monster030()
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
            // The skill only fires when a target is set.
            m_skill.SkillAction();
        }
    }

    void OnSkillSuccess()
    {
        StopAI();
        m_isPlaySkill = true;

        //타겟 방향으로 변경
        PririRix.MDirection.Direction tempDirection = GetDirectionFromTarget(m_actionTarget);
        // A None result keeps the current facing.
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
    /// Runs when the attack animation ends or when a hit arrives before the slide. It clears the
    /// skill, starts the cooldown and restarts the AI.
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
        // Taking a hit before the slide cancels the skill. The pending OnPush then aborts after
        // its delay.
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
        // A delay of 0 skips the wait entirely.
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }
        // Stops here if the skill was cancelled during the delay.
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
        // Suppressed during the skill, so a blocked slide leaves the monster on its current tile.
        if (m_isPlaySkill)
        {
            return;
        }
        base.LoadPosition();
    }

    /// <summary>
    /// The tile position advances before the sprite does. Each frame the sprite moves direction ×
    /// 10 × deltaTime. When the next position reaches the target tile, the count goes up, and the
    /// slide either ends (blocked, dead, or count equal to distance) or advances the target one
    /// more tile. On the end, the current position is rounded on the movement axis, for example x
    /// 0.9 becomes 1.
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
        // Compares the next sprite position with the target tile on the movement axis only. Other
        // directions return false.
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
        // Depth is refreshed at each tile crossing before the stop checks.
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
    /// Uses the monster's collider mask and forced-move area for the map query.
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

    public override void PlayDeadAnimation()
    {
        // The missile coroutine starts before the AI stops and the death animation plays, and
        // fires 0.5 seconds later.
        StartCoroutine(ShotMissile());

        StopAI();
        PlayAnimation(
                m_motionStrings[18],
                OnFinishDead,
                5f);
    }

    IEnumerator ShotMissile()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; ++i)
        {
            // Missiles 0 to 3 get direction enum values 4 to 7, all launched from the tile the
            // monster is on at the moment they fire.
            m_missiles[i].OnPush(m_position, (PririRix.MDirection.Direction)(4 + i), m_attack);
        }

    }
}
