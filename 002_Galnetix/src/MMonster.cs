/*
 * Drives an enemy unit on a tile grid through two AI phases. In the Before phase, each finished
 * move calls PlayBeforeAI again, which picks the next map-given or default move; in the After
 * phase, each finished step calls PlayMonsterAction again, which moves one tile toward or away
 * from m_actionTarget. The loops stop when m_currentMonsterState changes, because both callbacks
 * check the state first. A coroutine resizes the detection collider every half second, growing it
 * toward the base range while idle and shrinking it toward the minimum while engaged. SetStruct
 * must run before Init, since Init copies the base stats it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GalvaTor;
using static GalvaTor.Data;
using static GalvaTor.Data.Map;

using PririRix;

public class MMonster : MUnit
{
    /// <summary>
    /// Range handed to the TargetMove_Distance and TargetMove_Area default move AIs.
    /// </summary>
    [HideInInspector]
    public int m_targetMove_range;
    [HideInInspector]
    public List<MoveAI.DefaultMoveAIType> m_defaultMoveAI;
    [HideInInspector]
    public List<MoveAI> _defaultMoveAI = new List<MoveAI>();

    /// <summary>
    /// 어그로 관련 스크립트
    /// </summary>
    public CircleCollider2D m_actionCollider;
    /// <summary>
    /// Index of the next m_defaultMoveAI entry to run; wraps to 0 once it passes the end of the
    /// list.
    /// </summary>
    int m_currentMoveAIStep;
    MoveAI.DefaultMoveAIType m_currentMoveAIType;
    MapMoveAI.ForceMoveAIType m_currentMapAIType;
    /// <summary>
    /// Logical detection radius; the collider itself is always set to this value plus 0.5.
    /// </summary>
    float m_actionColliderRadius;
    /// <summary>
    /// Seconds between radius adjustments, each adjustment being m_actionColliderUpdateSize.
    /// </summary>
    float m_actionColliderUpdateTime = 0.5f;
    /// <summary>
    /// Example: growing from a radius of 1 to a base range of 3 in 0.25 steps takes 8 ticks, which
    /// is 4 seconds.
    /// </summary>
    float m_actionColliderUpdateSize = 0.25f;
    protected float m_skillPercent;
    protected float m_skillCooltime;
    protected MonsterRecognizeType m_recognizeType;

    /// <summary>
    /// Normal turns the detection collider off and drops any target; Avoid and Chase turn it on and
    /// decide whether PlayMonsterAction steps toward the target or away from it.
    /// </summary>
    public enum MonsterRecognizeType
    {
        Normal,
        Avoid,
        Chase,
    }

    //대기상태인지 추격 공격 상태인지 판단
    public enum MonsterState
    {
        None,
        Before, // 추격 공격시간전
        After, // 추격 공격시간후
    }

    /// <summary>
    /// Source data record kept by SetStruct, whose fields fill the m_base_* stats.
    /// </summary>
    public Monster m_structMonster;

    //범위정의
    public int m_dangerRange = 1;

    //몬스터가 공격하기 앞서 기다리는 시간
    public float m_AttackDelay
    {
        // Counted down by DontAttackDelay after spawning; OnEnterPlayer deals contact damage only
        // once this is zero or less.
        get;
        set;
    }

    /// <summary>
    /// Square (Chebyshev) check that includes the edges. With m_dangerRange 1 and the monster at
    /// (5,5), point (6,4) differs by (-1,1) and is dangerous, while (7,5) differs by -2 on X and is
    /// not.
    /// </summary>
    public virtual bool IsDanger(Point2D point)
    {

        Point2D temp = m_position - point;

        if (temp.X > m_dangerRange || temp.X < -m_dangerRange || temp.Y > m_dangerRange || temp.Y < -m_dangerRange)
        {

            return false;
        }
        else
        {

            return true;
        }
    }

    /// <summary>
    /// Halves the stored speed while m_isBlueDevil is set; for example, 2 becomes 1. The setter
    /// always stores the unhalved value.
    /// </summary>
    public override float m_moveSpeed
    {
        get
        {
            if (m_isBlueDevil)
            {
                return _moveSpeed * 0.5f;
            }
            return _moveSpeed;
        }
        protected set
        {
            _moveSpeed = value;
        }
    }

    //기존 정보
    int m_base_damage;
    /// <summary>
    /// Starting detection radius and the cap for regrowth during the Before phase.
    /// </summary>
    float m_base_range;
    /// <summary>
    /// Radius set when the target leaves, and the floor for shrinking during the After phase.
    /// </summary>
    float m_base_range_min;
    /// <summary>
    /// Radius set as soon as a player becomes the target, so the player must move farther away
    /// before the target is lost.
    /// </summary>
    float m_base_range_max;
    float m_base_skillPercent;
    float m_base_skillCooltime;
    /// <summary>
    /// Not filled by SetStruct; RemoveAI and Init restore the recognize type from this field.
    /// </summary>
    public MonsterRecognizeType m_base_recognizeType;

    /// <summary>
    /// Current AI phase; None stops both move loops at their next callback.
    /// </summary>
    protected MonsterState m_currentMonsterState;

    /// <summary>
    /// Choosing Normal while a target is held runs OnExitAction. That clears the target and drops
    /// the radius to the minimum, so PlayMonsterAction stops on its next step.
    /// </summary>
    public virtual void SetMonsterRecognizeType(MonsterRecognizeType type)
    {
        m_recognizeType = type;
        switch (m_recognizeType)
        {
            case MonsterRecognizeType.Normal:
                m_actionCollider.enabled = false;
                if (m_actionTarget != null)
                {
                    OnExitAction(m_actionTarget);
                }
                break;
            case MonsterRecognizeType.Avoid:
                m_actionCollider.enabled = true;
                break;
            case MonsterRecognizeType.Chase:
                m_actionCollider.enabled = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Item data set by SetItem and turned into a dropped MItem by MakeItem on death.
    /// </summary>
    protected GalvaTor.Data.Map.Space.Item m_nItem;
    public MItem m_item { get; private set; }
    public void SetItem(GalvaTor.Data.Map.Space.Item nItem)
    {
        m_nItem = nItem;
    }
    /// <summary>
    /// Runs from OnFinishDead before Recycle, so the item appears on the tile where the monster
    /// died. When ObjectManager returns no item, nothing happens.
    /// </summary>
    void MakeItem()
    {
        m_item = ObjectManager.Instance.MakeItem(m_nItem);
        if (m_item != null)
        {
            m_item.SetPosition(m_position);
            m_item.OnOutToObject(this);

            
        }
    }

    /// <summary>
    /// The event subscriptions made here are removed in OnFinishDead and OnFinishChange, the two
    /// paths shown that end in Recycle.
    /// </summary>
    public override void Init()
    {
        base.Init();

        m_isEnemy = true;

        if (MBubbleManager.Instance != null)
        {
            MBubbleManager.Instance.m_initBubbleEvent += CheckBubble;
        }
        if (MBlockManager.Instance != null)
        {
            MBlockManager.Instance.m_moveBlockEvent += CheckBlock;
        }

        m_currentDirection = PririRix.MDirection.Direction.Down;
        m_currentMoveAIStep = 0;


        // These base values come from SetStruct; without that earlier call they keep their
        // defaults.
        m_attack.m_damage = m_base_damage;
        m_moveSpeed = m_base_moveSpeed;
        m_actionColliderRadius = m_base_range;
        m_skillPercent = m_base_skillPercent;
        m_skillCooltime = m_base_skillCooltime;
        m_recognizeType = m_base_recognizeType;

        // The recognize type is applied before the radius, and SetMonsterRecognizeType can itself
        // reset the radius through OnExitAction, so SetActionColliderRadius runs afterwards to
        // leave the base range in place.
        SetMonsterRecognizeType(m_recognizeType);
        SetActionColliderRadius(m_actionColliderRadius);

        // Starts the endless radius-adjust loop; each Init call starts another one.
        StartCoroutine(ActionColliderUpdate());

        SetState(State.Init);
    }

    /// <summary>
    /// Copies only base stats. The live values are applied later by Init, so SetStruct alone does
    /// not change a running monster.
    /// </summary>
    public void SetStruct(Monster structMonster)
    {
        m_structMonster = structMonster;
        
        m_base_hp = structMonster.hp;
        m_base_damage = structMonster.atk;
        m_base_moveSpeed = structMonster.speed;
        m_base_range = structMonster.recognition;
        m_base_range_max = structMonster.max_recognition;
        m_base_range_min = structMonster.min_recognition;
        m_base_skillPercent = structMonster.skill_probability;
        m_base_skillCooltime = structMonster.skill_cooltime;
    }

    /// <summary>
    /// Truncated toward zero. Example: hp 10, atk 2, speed 1 gives (10 + 8) * 2 * 0.05 = 1.8, which
    /// becomes 1.
    /// </summary>
    public override int GetExp()
    {
        return (int)((m_base_hp + (m_base_damage * 4)) * (m_base_moveSpeed + 1) * 0.05f);
    }

    public override void OnGameInit()
    {

    }

    /// <summary>
    /// Raises visibility by one level and starts the Spawn state, whose finish begins the
    /// contact-damage grace period in OnFinishSpawn.
    /// </summary>
    public override void OnGameStart()
    {
        AddVisibleLevel(1);
        SetState(State.Spawn);
    }

    /// <summary>
    /// Setting None is always accepted, so pending PlayBeforeAI and PlayMonsterAction callbacks
    /// return without scheduling another move.
    /// </summary>
    public override void StopAI()
    {
        base.StopAI();
        SetMonsterState(MonsterState.None);
    }

    /// <summary>
    /// Picks the phase from whether a target is already held: Before with none, After with one.
    /// </summary>
    public override void StartAI()
    {
        if (IsCanStartMoveAI() == false)
        {
            return;
        }

        if (m_actionTarget == null)
        {
            SetMonsterState(MonsterState.Before);
        }
        else
        {
            SetMonsterState(MonsterState.After);
        }
    }

    /// <summary>
    /// None bypasses every guard. Re-requesting the current phase is ignored, so a running loop is
    /// not started twice. Other changes are refused while the AI cannot start or a forced move is
    /// underway.
    /// </summary>
    public void SetMonsterState(MonsterState state)
    {
        if (state == MonsterState.None)
        {
            m_currentMonsterState = state;
            return;
        }

        if (m_currentMonsterState == state)
        {
            return;
        }

        if (IsCanStartMoveAI() == false)
        {
            return;
        }

        if (m_isForceMove == true)
        {
            return;
        }

        m_currentMonsterState = state;

        switch (m_currentMonsterState)
        {
            case MonsterState.None:
                break;
            case MonsterState.Before:
                PlayBeforeAI();
                break;
            case MonsterState.After:
                PlayMonsterAction();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called again after every Before-phase move. Once the phase changes, it returns without
    /// queuing anything, which ends the loop.
    /// </summary>
    void PlayBeforeAI()
    {
        if (m_currentMonsterState != MonsterState.Before)
        {
            return;
        }

        // A monster standing outside a non-empty force-move area first walks to the nearest point
        // inside it, then re-enters here.
        if (m_forceMoveArea != null && m_forceMoveArea.Count > 0 && m_forceMoveArea.Contains(m_position) == false)
        {
            Point2D nearPoint = m_position.GetShortDistance(m_forceMoveArea);
            ForceMove(nearPoint, PlayBeforeAI);

            return;
        }

        if (IsHaveMapMoveAI())
        {
            PlayMapMoveAI();
        }
        else
        {
            PlayDefaultMoveAI();
        }
    }

    public bool IsHaveMapMoveAI()
    {
        if (m_forceMoveAIList == null || m_forceMoveAIList.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Tries the map move entries in list order, always starting from the first, and uses the first
    /// one that can start a move. If every entry fails, it falls back to the default sequence.
    /// </summary>
    void PlayMapMoveAI()
    {
        for (int i = 0; i < m_forceMoveAIList.Count; i++)
        {
            MapMoveAI mapAI = m_forceMoveAIList[i];
            m_currentMapAIType = mapAI.m_forceType;

            switch (m_currentMapAIType)
            {
                case MapMoveAI.ForceMoveAIType.PathMove:
                    Point2D targetPoint = mapAI.GetPath(m_position);
                    // PathMove is used only when a path to its target lies within m_forceMoveArea;
                    // otherwise the next entry is tried.
                    if (MMapManager.Instance.FindPath(ref m_searchNode, m_position, targetPoint, m_canMoveCollider, m_forceMoveArea) == false)
                    {
                        continue;
                    }

                    DefaultTargetMove(targetPoint, PlayBeforeAI);
                    return;

                case MapMoveAI.ForceMoveAIType.LineMove:
                    if (DefaultLineMove(PlayBeforeAI) == false)
                    {
                        continue;
                    }
                    return;

                case MapMoveAI.ForceMoveAIType.LineMoveStraight:
                    if (DefaultLineMoveStraight(PlayBeforeAI) == false)
                    {
                        continue;
                    }
                    return;

                case MapMoveAI.ForceMoveAIType.FreeMove:
                    if (DefaultFreeMove(PlayBeforeAI) == false)
                    {
                        continue;
                    }
                    return;

                case MapMoveAI.ForceMoveAIType.FreeMoveStraight:
                    if (DefaultFreeMoveStraight(PlayBeforeAI) == false)
                    {
                        continue;
                    }
                    return;

                // Stay is not checked for success, so any entries after it are never reached.
                case MapMoveAI.ForceMoveAIType.Stay:
                    DefaultStay(1, PlayBeforeAI);
                    return;
            }
        }

        PlayDefaultMoveAI();
    }

    /// <summary>
    /// Round robin over m_defaultMoveAI. Example with [LineMove, Stay]: step 0 runs LineMove and
    /// moves to 1, then Stay runs and moves to 2, and the next call wraps to 0 and runs LineMove
    /// again.
    /// </summary>
    public void PlayDefaultMoveAI()
    {
        if (m_currentMoveAIStep >= m_defaultMoveAI.Count)
        {
            m_currentMoveAIStep = 0;
        }

        m_currentMoveAIType = m_defaultMoveAI[m_currentMoveAIStep++];
        bool isPlay = false;

        switch (m_currentMoveAIType)
        {
            case MoveAI.DefaultMoveAIType.TargetMove_Distance:
                isPlay = DefaultTargetMoveDistance(m_targetMove_range, PlayBeforeAI);
                break;
            case MoveAI.DefaultMoveAIType.TargetMove_Area:
                isPlay = DefaultTargetMoveArea(m_targetMove_range, PlayBeforeAI);
                break;
            case MoveAI.DefaultMoveAIType.LineMove:
                isPlay = DefaultLineMove(PlayBeforeAI);
                break;
            case MoveAI.DefaultMoveAIType.LineMoveStraight:
                isPlay = DefaultLineMoveStraight(PlayBeforeAI);
                break;
            case MoveAI.DefaultMoveAIType.FreeMove:
                isPlay = DefaultFreeMove(PlayBeforeAI);
                break;
            case MoveAI.DefaultMoveAIType.FreeMoveStraight:
                isPlay = DefaultFreeMoveStraight(PlayBeforeAI);
                break;
            case MoveAI.DefaultMoveAIType.Stay:
                isPlay = DefaultStay(1, PlayBeforeAI);
                break;
            default:
                break;
        }

        // A move that could not start plays the can-not-move motion, with PlayBeforeAI as its
        // callback so the loop continues.
        if (isPlay == false)
        {
            OnCanNotMoveMotion(1, PlayBeforeAI);
        }
    }

    /// <summary>
    /// Moves one tile per call and queues itself as the completion callback. With no target, it
    /// returns without queuing a step, so the loop ends there.
    /// </summary>
    void PlayMonsterAction()
    {
        if (m_currentMonsterState != MonsterState.After)
        {
            Debug.Log("PlayMonsterAction : " + m_currentMonsterState);
            return;
        }

        if (m_actionTarget == null)
        {
            return;
        }

        Point2D targetPoint = null;

        // Only Chase and Avoid produce a point; other types fall through to the can-not-move
        // motion.
        switch (m_recognizeType)
        {
            case MonsterRecognizeType.Chase:
                targetPoint = GetChasePoint();
                break;
            case MonsterRecognizeType.Avoid:
                targetPoint = GetAvoidPoint();
                break;
            default:
                break;
        }

        if (targetPoint == null)
        {
            OnCanNotMoveMotion(1, PlayMonsterAction);
        }
        else
        {
            MoveOnePoint(targetPoint, PlayMonsterAction);
        }
    }

    /// <summary>
    /// Chases by taking the node after the path head as the single next tile. When standing on the
    /// target's tile or when no path exists, it picks among free neighbours. The first candidate is
    /// taken, and each later one replaces it when MSettings.Random(0, 2) returns 0. It returns null
    /// when nothing is free.
    /// </summary>
    Point2D GetChasePoint()
    {
        Point2D targetPoint = null;
        //겹침

        if (m_position == m_actionTarget.m_position)
        {
            m_canMovePoints.Clear();
            if (MMapManager.Instance.GetCanMovePoint(ref m_canMovePoints, m_position, m_canMoveCollider) == true)
            {
                for (int i = 0; i < m_canMovePoints.Count; i++)
                {
                    if (targetPoint == null)
                    {
                        targetPoint = m_canMovePoints[i];
                    }
                    else if (MSettings.Random(0, 2) == 0)
                    {
                        targetPoint = m_canMovePoints[i];
                    }
                    else
                    {
                    }
                }
            }
        }
        else
        {
            // Cleared before FindPath so the search starts with no leftover node.
            m_searchNode = null;
            if (MMapManager.Instance.FindPath(ref m_searchNode, m_position, m_actionTarget.m_position, m_canMoveCollider) == true)
            {
                targetPoint = m_searchNode.next.position;
            }
            else
            {
                m_canMovePoints.Clear();
                if (MMapManager.Instance.GetCanMovePoint(ref m_canMovePoints, m_position, m_canMoveCollider) == true)
                {
                    for (int i = 0; i < m_canMovePoints.Count; i++)
                    {
                        if (targetPoint == null)
                        {
                            targetPoint = m_canMovePoints[i];
                        }
                        else if (MSettings.Random(0, 2) == 0)
                        {
                            targetPoint = m_canMovePoints[i];
                        }
                        else
                        {
                        }
                    }
                }
            }
        }

        return targetPoint;
    }

    /// <summary>
    /// Picks a free neighbour other than the first step toward the target. Example with candidates
    /// [next, B, C]: next is taken first, B replaces it because the held point is the step toward
    /// the target, then C may replace B at random. When the step toward the target is the only
    /// candidate, it is still returned.
    /// </summary>
    Point2D GetAvoidPoint()
    {
        Point2D targetPoint = null;

        //겹침
        if (m_position == m_actionTarget.m_position)
        {
            m_canMovePoints.Clear();
            if (MMapManager.Instance.GetCanMovePoint(ref m_canMovePoints, m_position, m_canMoveCollider) == true)
            {
                for (int i = 0; i < m_canMovePoints.Count; i++)
                {
                    if (targetPoint == null)
                    {
                        targetPoint = m_canMovePoints[i];
                    }
                    else if (MSettings.Random(0, 2) == 0)
                    {
                        targetPoint = m_canMovePoints[i];
                    }
                    else
                    {
                    }
                }
            }
        }
        else
        {
            m_searchNode = null;
            if (MMapManager.Instance.FindPath(ref m_searchNode, m_position, m_actionTarget.m_position, m_canMoveCollider) == true)
            {
                Point2D nextPoint = m_searchNode.next.position;
                m_canMovePoints.Clear();
                if (MMapManager.Instance.GetCanMovePoint(ref m_canMovePoints, m_position, m_canMoveCollider) == true)
                {
                    for (int i = 0; i < m_canMovePoints.Count; i++)
                    {
                        if (targetPoint == null)
                        {
                            targetPoint = m_canMovePoints[i];
                        }
                        else if (m_canMovePoints[i] == nextPoint)
                        {
                            continue;
                        }
                        else if (targetPoint == nextPoint)
                        {
                            targetPoint = m_canMovePoints[i];
                        }
                        else if (MSettings.Random(0, 2) == 0)
                        {
                            targetPoint = m_canMovePoints[i];
                        }
                        else
                        {
                        }
                    }
                }
            }
            else
            {
                m_canMovePoints.Clear();
                if (MMapManager.Instance.GetCanMovePoint(ref m_canMovePoints, m_position, m_canMoveCollider) == true)
                {
                    for (int i = 0; i < m_canMovePoints.Count; i++)
                    {
                        if (targetPoint == null)
                        {
                            targetPoint = m_canMovePoints[i];
                        }
                        else if (MSettings.Random(0, 2) == 0)
                        {
                            targetPoint = m_canMovePoints[i];
                        }
                        else
                        {
                        }
                    }
                }
            }
        }

        return targetPoint;
    }
    /// <summary>
    /// Runs for the object's lifetime and skips ticks while the AI cannot start. A tick can pass a
    /// bound by up to one step: for example, 2.9 below a base of 3 grows to 3.15.
    /// </summary>
    IEnumerator ActionColliderUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(m_actionColliderUpdateTime);

            if (IsCanStartMoveAI() == false)
            {
                continue;
            }

            float radius = 0.0f;

            switch (m_currentMonsterState)
            {
                case MonsterState.None:
                    break;
                case MonsterState.Before:
                    if (m_actionColliderRadius < m_base_range)
                    {
                        radius = m_actionColliderUpdateSize;
                    }
                    break;
                case MonsterState.After:
                    if (m_actionColliderRadius > m_base_range_min)
                    {
                        radius = -m_actionColliderUpdateSize;
                    }
                    break;
                default:
                    break;
            }

            // No resizing happens during a forced move; the radius of 0 in the None phase also
            // leaves it unchanged.
            if (m_isForceMove == false)
            {
                AddActionColliderRadius(radius);
            }
        }
    }

    /// <summary>
    /// Replaces the logical radius; for example, 3 gives a collider radius of 3.5.
    /// </summary>
    void SetActionColliderRadius(float radius)
    {
        this.m_actionColliderRadius = radius;
        m_actionCollider.radius = m_actionColliderRadius + 0.5f;
    }
    /// <summary>
    /// Adds the delta to the logical radius, which may be negative, and re-applies the 0.5 offset
    /// to the collider.
    /// </summary>
    void AddActionColliderRadius(float addRadius)
    {
        m_actionColliderRadius += addRadius;
        m_actionCollider.radius = m_actionColliderRadius + 0.5f;
    }

    /// <summary>
    /// Only an MPlayer becomes the target; other objects are ignored.
    /// </summary>
    public override void OnEnterAction(Object obj)
    {
        if (obj is MPlayer)
        {
            m_actionTarget = (MPlayer)obj;
            SetActionColliderRadius(m_base_range_max);
        }
    }
    /// <summary>
    /// Only the object currently held as target clears it. The radius then drops to the minimum and
    /// regrows toward the base range during the Before phase.
    /// </summary>
    public override void OnExitAction(Object obj)
    {
        if ((obj is MPlayer) && (MPlayer)obj == m_actionTarget)
        {
            m_actionTarget = null;
            SetActionColliderRadius(m_base_range_min);
        }
    }

    /// <summary>
    /// A balloon-locked monster is killed by the player's touch. Contact damage also requires an
    /// attack-capable state and an expired spawn grace period.
    /// </summary>
    public override void OnEnterPlayer(MPlayer player)
    {
        if (m_currentState == State.Balloon_lock)
        {
            SetState(State.Dead);
        }

        if (IsCanAttackState() == true && m_AttackDelay <= 0)
        {
            player.OnDamage(m_attack);
        }
    }

    //데미지 스킵
    protected virtual bool IsSkipDamage()
    {
        // Overrides returning true make a surviving hit play only a damage effect instead of
        // entering the Damage state.
        return false;
    }

    public override void OnDamage(MAttack attack)
    {
        if (IsCanDamageState() == false)
        {
            return;
        }

        // HP is reduced before the checks, so a lethal hit always leads to Dead, even when
        // IsSkipDamage would return true.
        DecreaseHP(attack);
        if (m_hp <= 0)
        {
            SetState(State.Dead);
        }
        else if (IsSkipDamage() == true)
        {
            OnDamageEffect(1.0f);
        }
        else
        {
            SetState(State.Damage);
        }
    }
    public override void RemoveAI()
    {
        base.RemoveAI();
        // Restores the recognize type stored in m_base_recognizeType, undoing any change made
        // through Recognize.
        SetMonsterRecognizeType(m_base_recognizeType);
    }

    public override void Recognize(MonsterRecognizeType recognize)
    {
        SetMonsterRecognizeType(recognize);
    }

    public override bool IsCanActionSkill()
    {
        return m_alive;
    }

    public override void OnFinishDead()
    {
        // Grants experience and drops the item before unsubscribing and recycling, while the
        // monster's stats and position are still set.
        MGameManager.Instance.m_owner.TakeExp(this);

        MakeItem();
        MBubbleManager.Instance.m_initBubbleEvent -= CheckBubble;
        if (MBlockManager.Instance != null)
        {
            MBlockManager.Instance.m_moveBlockEvent -= CheckBlock;
        }
        MGameManager.Instance.SaveCountMonsterDie(this);

        base.OnFinishDead();
        Recycle();
    }

    //방향전환 끝나고
    public override void OnFinishChange()
    {
        // Unlike OnFinishDead, this path grants no experience, drops no item and records no death;
        // it only unsubscribes and recycles.
        base.OnFinishChange();
        if (MBubbleManager.Instance != null)
        {
            MBubbleManager.Instance.m_initBubbleEvent -= CheckBubble;
        }
        if (MBlockManager.Instance != null)
        {
            MBlockManager.Instance.m_moveBlockEvent -= CheckBlock;
        }
        Recycle();
    }

    public override void Recycle()
    {
        // Sets state None before handing the object back to the ObjectManager pool.
        base.Recycle();
        SetState(State.None);
        ObjectManager.Instance.RecycleMonster(this);
    }

    /// <summary>
    /// Gives one second after spawning in which touching the player deals no damage.
    /// </summary>
    public override void OnFinishSpawn()
    {
        base.OnFinishSpawn();

        StartCoroutine(DontAttackDelay(1));
    }

    /// <summary>
    /// Counts down by frame time. Example: 1 second at 60 frames per second ends after about 60
    /// frames, when m_AttackDelay reaches zero or less.
    /// </summary>
    IEnumerator DontAttackDelay(float time)
    {
        m_AttackDelay = time;
        while (m_AttackDelay > 0)
        {
            m_AttackDelay -= Time.deltaTime;
            yield return null;
        }
    }

    public override void Direction(MDirection.Direction direction)
    {
        base.Direction(direction);
        // Re-applies the current state after the facing changes.
        SetState(m_currentState);
    }

    /// <summary>
    /// When a bubble appears on the tile the monster is stepping into, before it has arrived, it
    /// tweens back to its origin centre. The pending move-complete delegate then runs so the AI
    /// loop continues.
    /// </summary>
    public virtual void CheckBubble(MBubble bubble)
    {
        if (m_currentState != State.Move)
        {
            return;
        }

        if (m_moveNextPosition != bubble.m_position)
        {
            return;
        }

        if (m_position == bubble.m_position)
        {
            return;
        }

        MoveOriginCenter(OnMoveBackComplete);
    }

    /// <summary>
    /// Same step-back rule as CheckBubble, triggered when a block moves onto the next tile.
    /// </summary>
    public virtual void CheckBlock(Point2D point)
    {
        if (m_currentState != State.Move)
        {
            return;
        }

        if (m_moveNextPosition != point)
        {
            return;
        }

        if (m_position == point)
        {
            return;
        }

        MoveOriginCenter(OnMoveBackComplete);
    }

    /// <summary>
    /// The optional tween parameter lets this serve as a tween callback; it forwards to the pending
    /// move-complete delegate if one is set.
    /// </summary>
    void OnMoveBackComplete(AbstractGoTween o = null)
    {
        if (m_onMoveCompleteDelegate != null)
        {
            m_onMoveCompleteDelegate();
        }
    }

    public virtual void OnPush(MDirection.Direction direction)
    {

    }

    /// <summary>
    /// Monsters cannot be pushed by default; overrides supply the push rule.
    /// </summary>
    public virtual bool IsCanPush(MDirection.Direction direction, bool isCheckMonster)
    {
        return false;
    }
}
