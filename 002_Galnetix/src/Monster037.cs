/*
 * A monster that becomes a pushable stone when its HP runs out instead of dying. ChangeStone sets
 * m_isTransformIn, stops the AI and plays Transform_in, whose end enables the push collider. While
 * transformed, the monster ignores damage, player contact and targeting, and only then is its
 * skill allowed: success heals it fully and changes it back, while failure just restarts the
 * cooldown. A push slides it tile by tile until it is blocked, and then it dies. Death damages the
 * points around it: water blocks and objects absorb the hit, monsters die, other stones of this
 * type are chained, and bosses take damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Monster037 : MonsterHaveSkill
{
    public GameObject m_monsterCollider;
    public GameObject m_pushCollider;
    /// <summary>
    /// Speed for the NonAIMove started in ChangeStone; 5 by default.
    /// </summary>
    public float m_transformMoveSpeed;
    /// <summary>
    /// The per-frame push step is this value times deltaTime; for example 6 at 60 fps gives 0.1 per
    /// frame.
    /// </summary>
    public float m_pushSpeed;

    private bool m_isTransformIn;
    /// <summary>
    /// Set by OnPush and never cleared in this class, so only the first push has any effect.
    /// </summary>
    private bool m_isMoving;
    /// <summary>
    /// Shared by PushMove, IsCanCheckArrived and IsCheckArrived, so all three use the direction of
    /// the current push.
    /// </summary>
    private PririRix.MDirection.Direction m_lastMoveDirection;

    public Monster037()
    {
        m_transformMoveSpeed = 5f;
    }

    public override void Init()
    {
        base.Init();

        m_skill.m_onSkillReady += OnSkillReady;
        m_skill.m_onSkillSuccess += OnSkillSuccess;
        m_skill.m_onSkillFalse += OnSkillFalse;
    }

    #region 변신 설정

    /// <summary>
    /// Replaces the base damage handling entirely. Running out of HP turns the monster to stone
    /// instead of killing it, and a stone ignores damage.
    /// </summary>
    public override void OnDamage(MAttack attack)
    {
        if (!IsCanDamageState())
        {
            return;
        }

        if (m_isTransformIn)
        {
            return;
        }

        //데미지 처리
        DecreaseHP(attack);
        if (m_hp <= 0)
        {
            //체력이 0이하일경우 돌로 변경
            ChangeStone();
        }
        else if (IsSkipDamage())
        {
            //초당 데미지 처리
            OnDamageEffect(1f);
        }
        else
        {
            //데미지를 수용
            SetState(State.Damage);
        }
    }

    public void ChangeStone()
    {
        //중복 처리 방지
        if (m_currentState == State.Dead)
        {
            return;
        }
        //이미 변신했을경우 종료
        if (m_isTransformIn)
        {
            //이미 변신을 끝낸득 종료
            SetState(State.Dead);
            return;
        }

        m_isTransformIn = true;
        StopAI();

        PlayAnimation(
            "Transform_in",
            OnFinishTransformIn);

        //위치 저장을 하고 그위치로 밀기
        NonAIMove(m_position, m_transformMoveSpeed, GoEaseType.Linear, OnFindPositionComplete);
    }

    void OnFindPositionComplete(AbstractGoTween o = null)
    {

    }

    public void OnFinishTransformIn()
    {
        //밀때는 Stand 연결
        PlayAnimation("Transform_stand");
        // The push collider turns on only after Transform_in finishes.
        SetPush(true);
    }
    #endregion

    public override void OnEnterPlayer(MPlayer player)
    {
        if (m_isTransformIn)
        {
            return;
        }
        base.OnEnterPlayer(player);
    }

    #region 밀기 처리
    /// <summary>
    /// Unlike a fixed dash, there is no tile limit: the stone keeps sliding until IsCanPush fails
    /// at a crossing, then restores its position and sets Dead. Its sprite position is not rounded
    /// when it stops.
    /// </summary>
    IEnumerator PushMove(PririRix.MDirection.Direction direction, bool isCheckMonster)
    {
        //방향에 맞게 위치 이동처리
        m_lastMoveDirection = direction;
        m_position += m_lastMoveDirection;

        //위치 이동처리
        Vector2 directionVector = PririRix.MDirection.GetVector(direction);
        while (true)
        {
            Vector2 pos = directionVector
                * m_pushSpeed
                * Time.deltaTime;

            Vector2 position = m_transform.position;
            Vector2 nextPosition = position + pos;

            //충돌체크를 할수 있는지 확인
            if (IsCanCheckArrived(nextPosition))
            {
                //여기서 정지해야하는 지 체크
                if (IsCheckArrived(isCheckMonster))
                {
                    //밀기 종료
                    SetState(State.Dead);
                    yield break;
                }

                //다음 이동 타일 처리
                m_position += m_lastMoveDirection;
            }

            m_transform.Translate(pos);

            yield return null;
        }
    }

    bool IsCanCheckArrived(Vector2 nextPosition)
    {
        // Compares the next sprite position with the target tile along m_lastMoveDirection. Other
        // directions never pass.
        switch (m_lastMoveDirection)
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
    bool IsCheckArrived(bool isCheckMonster)
    {
        SetDepth();
        // m_position has already moved to the tile just reached, so every push check is made from
        // there.
        if (!IsCanPush(m_lastMoveDirection, isCheckMonster))
        {
            //이전 위치 복구
            LoadPosition();
            return true;
        }

        //밀기를 계속해야함!
        return false;
    }

    public override void OnPush(PririRix.MDirection.Direction direction)
    {
        //밀기가 가능한지 체크한다. 중복 소지!
        if (m_isMoving)
        {
            return;
        }
        // Turning off the push collider before sliding prevents another push during the move.
        SetPush(false);
        m_isMoving = true;
        PlayAnimation("Parts");

        StartCoroutine(PushMove(direction, true));
    }

    /// <summary>
    /// Three conditions must hold. First, the map must allow moving in that direction. Second, when
    /// isCheckMonster is true, the current tile may hold at most one monster or character collider,
    /// which allows for the stone's own collider. Third, no character may be in the next tile in
    /// that direction.
    /// </summary>
    public override bool IsCanPush(PririRix.MDirection.Direction direction, bool isCheckMonster)
    {
        //밀기가 되는 조건을 체크한다.
        if (!MMapManager.Instance.IsCanMoveDirection(
            m_position,
            direction))
        {
            return false;
        }

        //몬스터 같이 체격이 제거된 몬스터 체크

        Collider2D[] colliders = null;

        if (isCheckMonster)
        {
            //앞뒤 몬스터가 존재하는지 체크한다.
            colliders = MMapManager.Instance.GetCollider(
                m_position,
                MSettings.Shift_Layer_Monster | MSettings.Shift_Layer_Character);
            if (colliders != null && colliders.Length > 1)
            {
                return false;
            }
        }

        //주위에 플레이어 존제하는지 체크!
        colliders = null;
        colliders = MMapManager.Instance.GetCollider(
            m_position,
            direction,
            MSettings.Shift_Layer_Character);
        if (colliders != null && colliders.Length > 0)
        {
            return false;
        }

        return true;
    }
    #endregion

    public override void PlayDeadAnimation()
    {
        // The blast runs at once, as the Out animation starts.
        StopAI();
        SetPush(false);
        PlayAnimation("Out", OnFinishDead);

        //주위 폭발 처리!
        AttackDamage();
    }

    void AttackDamage()
    {
        List<Point2D> pointList = new List<Point2D>();
        // Fills pointList with the points around m_position; each point is then handled
        // separately.
        Point2D.GetFivePointFromCenter(m_position, ref pointList);
        for (int i = 0; i < pointList.Count; ++i)
        {
            AttackDamage(pointList[i]);
        }
    }

    void AttackDamage(Point2D point)
    {
        // Points outside the world are skipped.
        if (!MMapManager.Instance.IsInWorld(point))
        {
            return;//처리 종료
        }

        //물 블럭을 체크하여 물 이펙트 처리!
        if (MBlockManager.Instance.OnEnterWater(point))
        {
            return;
        }
        //해당 유닛 유무확인하여 처리!
        if (MObjectManager.Instance.OnEnterWater(point))
        {
            return;
        }

        //버블을 체크하여 버블 제거 처리!
        MBubbleManager.Instance.BurstBubble(point);

        //아이템 인 경우라면 처리!
        MItemManager.Instance.OnEnterWater(point);

        //변신 기능 유닛에 대하여 제거!
        List<MUnit> unitList = new List<MUnit>();
        MUnitManager.Instance.GetUnit(ref unitList, point);
        for (int i = 0; i < unitList.Count; ++i)
        {
            MUnit unit = unitList[i];
            // Units the manager returns that are not actually on this point are skipped.
            if (!unit.IsHere(point))
            {
                continue;
            }

            //캐릭터는 처리하지 않는다.
            if (unit is MPlayer)
            {
                continue;
            }

            //몬스터인 경우에는 특별 처리!
            if (unit is MMonster)
            {
                // Another unit of this type is turned to stone, or killed if it already is one.
                if (unit is Monster037)
                {
                    ((Monster037)unit).ChangeStone();
                }
                else
                {
                    // Other monsters die outright whatever their HP.
                    unit.SetState(State.Dead);
                }
            }
            else if (unit is MBoss)
            {
                // Bosses take normal damage. Players and units of any other kind are left alone.
                unit.OnDamage(m_attack);
            }
        }
    }
    #region 스킬 설정

    /// <summary>
    /// The skill is only allowed in stone form.
    /// </summary>
    public override bool IsCanActionSkill()
    {
        if (m_isTransformIn)
        {
            return true;
        }
        return false;
    }

    public void OnSkillReady()
    {
        // Unlike the target check elsewhere, this fires the skill unconditionally.
        m_skill.SkillAction();
    }

    /// <summary>
    /// Heals to full and starts the cooldown before Transform_out plays; only its end clears the
    /// stone flag and restarts the AI.
    /// </summary>
    public void OnSkillSuccess()
    {
        //밀기 Collider를 비활성화시킨다
        SetPush(false);
        m_skill.SkillCoolTime();
        OnHeal(m_hpMax);
        PlayAnimation(
            "Transform_out",
            OnFinishTransformOut);
    }
    public void OnFinishTransformOut()
    {
        m_isTransformIn = false;
        StartAI();
    }

    void SetPush(bool value)
    {
        m_pushCollider.SetActive(value);
    }

    void OnSkillFalse()
    {
        // A failed skill just restarts the cooldown and leaves the monster as stone.
        m_skill.SkillCoolTime();
    }
    #endregion

    #region AI 설정
    public override void OnTargetAttach()
    {
        // Target changes are ignored while the monster is stone.
        if (m_isTransformIn)
        {
            return;
        }

        SetMonsterState(MonsterState.After);
    }
    public override void OnTargetLose()
    {
        if (m_isTransformIn)
        {
            return;
        }

        SetMonsterState(MonsterState.Before);
    }
    #endregion
}
