/*
 * Drives one grid-based player character. Each LateUpdate during play, it turns the current move
 * direction into accelerated, sub-stepped movement and tests a box ahead of the character against
 * walls, tiles, blocks, objects, NPCs, bubbles and monsters. The result is a move, a snap to the
 * grid, a sideways slide around a corner or a push of what is in front. Direction, state, bubble
 * and item requests mostly go out through MGameManager, while OnChangeDirectionServer, SetState,
 * OnTakeItem and similar calls apply results back here. Shared fields tie the parts together:
 * m_lastMoveDirection steers movement, m_moveDistanceFrame records the last frame's motion, and
 * the can-move collider lists let the character walk out of things it already overlaps. Init reads
 * values set by SetStruct, SetCharacterData, SetBubbleSkin and the part setters, so those run
 * first.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;
using Galnetix;
using GalvaTor;
using MVP;
using ixtaro;

public class MPlayer : MUnit
{
    /// <summary>
    /// AI component. SetAuto switches it by enabling the component, and its m_updateDelayFrame is
    /// the think interval exposed through GetAutoThinkDelay and SetAutoThinkDelay.
    /// </summary>
    public PlayerAI m_playerAI;

    /// <summary>
    /// Seconds of acceleration so far. CheckAccelate adds to it on every movement step, including
    /// steps taken while standing still, and ResetAccelateTime rewinds it when the state becomes
    /// Move.
    /// </summary>
    public float m_current_accelateTime;
    /// <summary>
    /// When false, CheckAccelate neither scales the speed nor advances the timer, so movement
    /// starts at full speed.
    /// </summary>
    public bool m_isAccelate = true;

    /// <summary>
    /// Chooses between the two rewind rules in ResetAccelateTime. True rewinds on every entry into
    /// Move; false rewinds only when the previous state was something other than Move.
    /// </summary>
    public bool m_isResetChangeDirection = true;

    /// <summary>
    /// Length of the acceleration ramp in seconds; step speed is scaled by elapsed / base until the
    /// timer reaches this value.
    /// </summary>
    public float m_base_accelateTime = 1.0f;
    /// <summary>
    /// Fraction of the ramp counted as already done on a partial rewind. With the defaults 1.0 ×
    /// 0.5 = 0.5 s, so movement resumes at half speed.
    /// </summary>
    public float m_start_accelateTime = 0.5f;

    /// <summary>
    /// Time spent held against an obstacle before a slide may start; ResetStuneTime zeroes it on
    /// every step that moves freely.
    /// </summary>
    public float m_current_stuneTime;
    /// <summary>
    /// When false, CheckStune never holds the player, so sideways slides start immediately.
    /// </summary>
    public bool m_isCreshStun = true;

    /// <summary>
    /// Length in seconds of the pause before MoveAssist may slide the player around an obstacle.
    /// </summary>
    public float m_base_stuneTime = 0.15f;
    /// <summary>
    /// MoveAssist applies the pause only when the sideways offset from the obstacle is below this
    /// distance.
    /// </summary>
    public float m_stunDistance = 1.0f;

    /// <summary>
    /// True while a magnetic pull from OnMagnetic is active; CheckFulling then bends every movement
    /// step toward m_fullingPosition.
    /// </summary>
    [HideInInspector]
    public bool m_isFulling;
    /// <summary>
    /// Pull target and pull speed are captured by the first OnMagnetic call; further calls are
    /// ignored until UnMagnetic clears the flag.
    /// </summary>
    private Vector2 m_fullingPosition;
    private float m_fullingSpeed;

    /// <summary>
    /// Side length of the collision box MoveDirectionOverlap uses when m_changeColliderSize is set;
    /// 1.0 is a full cell.
    /// </summary>
    public float m_colliderSize = 1.0f;
    /// <summary>
    /// Turns on the shrunken box and also makes RoundDirection skip grid snapping, so a blocked
    /// character is no longer forced onto cell lines.
    /// </summary>
    public bool m_changeColliderSize;
    
    /// <summary>
    /// Direction actually used for movement each frame, with None meaning no input. Within this
    /// class it is assigned only by OnChangeDirectionServer and Init, and it is read by
    /// ControllerUpdate and the magnet logic.
    /// </summary>
    [HideInInspector]
    public PririRix.MDirection.Direction m_lastMoveDirection = PririRix.MDirection.Direction.None;
    /// <summary>
    /// Displacement of the last ControllerUpdate with z cleared. It is zeroed at the start of every
    /// update, so it stays zero while control is blocked. The short-touch coroutines treat a zero
    /// value as a stop, and IsCanThrowBubble treats it as standing still.
    /// </summary>
    private Vector3 m_moveDistanceFrame = new Vector3();

    // Shot Touch
    private bool m_isPlayShotTouch;

    /// <summary>
    /// Handle of the running short-touch coroutine, kept so that a new short touch can stop the old
    /// one first.
    /// </summary>
    private Coroutine m_maxMoveCourtine;

    // Weapon
    public MPool<MUserMissile> m_missilePool = new MPool<MUserMissile>(20);
    
    // Buff Effect
    private List<MItem.Item> m_showBuffEffectList = new List<MItem.Item>();

    // get In outWheel
    public Vehicle m_currentVehicle = Vehicle.NONE;
    
    // SuperSan Sam
    protected bool m_isSuperShield;
    /// <summary>
    /// Remaining super-shield seconds. OnTakeSuperMan refills this value and OnAnitiSuperMan zeroes
    /// it, which ends the SuperShield loop on its next frame.
    /// </summary>
    private float m_superShieldTime;
    
    // Controlling Bubble
    private bool _isCanPushBubble;
    /// <summary>
    /// Backing flags for m_isCanPushBubble and m_isCanThrowBubble; the properties report false
    /// while any vehicle is ridden, whatever these hold.
    /// </summary>
    private bool _isCanThrowBubble;

    /// <summary>
    /// Facing held before the latest server direction change; it is written only in
    /// OnChangeDirectionServer.
    /// </summary>
    [HideInInspector]
    public PririRix.MDirection.Direction m_beforeDirection = PririRix.MDirection.Direction.Down;

    /// <summary>
    /// Movement trigger. Its transform position is the reference point for the can-move distance
    /// checks, and SetActiveTrigger moves it far away to take it out of contact.
    /// </summary>
    public BoxCollider2D m_moveCollider;
    /// <summary>
    /// Cache filled lazily by the m_moveColliderTransform property.
    /// </summary>
    private Transform _moveColliderTransform;

    public MCharacterAnimation m_boneAni_character;

    [HideInInspector]
    public MBlock m_currentPushBlock;
    [HideInInspector]
    public MBubble m_currentPushBubble;

    /// <summary>
    /// Slot and team indices are plain values written by SetSlotIndex and SetTeamIndex.
    /// </summary>
    public byte m_slotIndex;
    public int m_teamIndex;

    /// <summary>
    /// Base stats are filled by SetStruct and raised by AddPartStatus. Init copies them into the
    /// live attack, bubble and speed values, and the _max fields cap what pickups can reach.
    /// </summary>
    public double m_base_abilityPower;
    public int m_base_abilityID;
    public float m_base_critical;
    public float m_base_criticalDamage;
    public int m_base_damage;
    public int m_base_bubbleCount;
    public int m_base_bubbleCount_max;
    public int m_base_waterPower;
    public int m_base_waterPower_max;
    public int m_base_moveSpeed_max;

    public Shield m_shield;
    public MoveEffect m_moveEffect;

    /// <summary>
    /// Master input switch. When false, ControllerUpdate, OnChangePoint, GetBubbleButtonAction and
    /// TakeExp all do nothing.
    /// </summary>
    public bool m_isCanControll = true;

    /// <summary>
    /// Movement speed in units per second, indexed by speed level. Level 0 does not move, level 1
    /// is 1.5, and each further level adds 0.5, so level 4 moves at 3.0 and level 10 at 6.0.
    /// </summary>
    float[] m_speedTable = new float[] { 0.0f, 1.5f, 2.0f, 2.5f, 3.0f, 3.5f, 4.0f, 4.5f, 5.0f, 5.5f, 6.0f};

    /// <summary>
    /// Switches the AI on or off by enabling its component.
    /// </summary>
    public void SetAuto(bool value)
    {
        m_playerAI.enabled = value;
    }

    public int GetAutoThinkDelay()
    {
        return m_playerAI.m_updateDelayFrame;
    }

    public void SetAutoThinkDelay(int frameCount)
    {
        m_playerAI.m_updateDelayFrame = frameCount;
    }

    /// <summary>
    /// Repeated directions are dropped so the AI does not resend the same change request on every
    /// think.
    /// </summary>
    public void AISetDirection(PririRix.MDirection.Direction direction)
    {
        if (m_lastMoveDirection == direction)
        {
            return;
        }
        OnChangeDirection(direction);
    }

    /// <summary>
    /// Both AI actions send the same bubble-button request through MGameManager; the switch only
    /// filters out other action types.
    /// </summary>
    public void AISetAction(PlayerAI.ActionType actionType)
    {
        switch (actionType)
        {
            case PlayerAI.ActionType.BubbleMake:
                MGameManager.Instance.SendOnClickBubbleButton(m_playerAI.m_player);
                    break;
            case PlayerAI.ActionType.BubbleThrow:
                MGameManager.Instance.SendOnClickBubbleButton(m_playerAI.m_player);
                    break;
        }
    }

    /// <summary>
    /// Per-frame movement, called from LateUpdate. It advances the position along
    /// m_lastMoveDirection, splitting long frames into fixed slices so a fast character cannot skip
    /// past a collider, and it records the frame's displacement.
    /// </summary>
    void ControllerUpdate()
    {
        // Cleared before the control checks so that a blocked frame reports zero motion.
        m_moveDistanceFrame.Set(0.0f, 0.0f, 0.0f);
        if (!m_isCanControll)
        {
            return;
        }

        if (!IsCanContollState())
        {
            return;
        }

        // The walk animation rate follows the current speed even on frames without movement.
        CheckAnimationFPS(m_moveSpeed);
        float deltaTime = Time.deltaTime;
        Vector3 currentPosition = m_transform.position;
        Vector3 beforePosition = currentPosition;
        // Sub-stepping applies only when one frame would move more than half a unit. Example:
        // speed 6.0 with deltaTime 0.1 gives 0.6, so five 0.0167 s slices run, leaving 0.0165 s
        // for the final call below.
        if ((m_moveSpeed * deltaTime) > 0.5f )
        {
            while (deltaTime > 0.0167f)
            {
                deltaTime -= 0.0167f;
                currentPosition = MoveControllerUpdate(m_lastMoveDirection, currentPosition, 0.0167f);
            }
        }
        // The final step, or the only step, uses whatever time is left.
        currentPosition = MoveControllerUpdate(m_lastMoveDirection, currentPosition, deltaTime);
        // The actual difference is stored rather than the intended step, so a collision that stops
        // the character shows up as zero motion.
        m_moveDistanceFrame += (currentPosition - beforePosition);
        m_moveDistanceFrame.z = 0;
        // The transform is written once, after all slices.
        m_transform.position = currentPosition;
    }

    /// <summary>
    /// Predicts where a step of deltaTime would land, using the same slicing as ControllerUpdate,
    /// without writing the transform. It still runs the whole movement path, so it advances the
    /// acceleration and stun timers and can push blocks, bubbles or monsters.
    /// </summary>
    public Vector3 CalculatePosition(PririRix.MDirection.Direction direction, Vector3 beforePosition, float deltaTime)
    {
        float t_deltaTime = deltaTime;
        Vector3 currentPosition = beforePosition;
        if ((m_moveSpeed * t_deltaTime) > 0.5f)
        {
            while (t_deltaTime > 0.0167f)
            {
                t_deltaTime -= 0.0167f;
                currentPosition = MoveControllerUpdate(direction, currentPosition, 0.0167f);
            }
        }
        return MoveControllerUpdate(direction, currentPosition, t_deltaTime);
    }

    /// <summary>
    /// Animation rate is 24 × speed, so speed 2.5 plays at 60.
    /// </summary>
    void CheckAnimationFPS(float moveSpeed)
    {
        if (m_boneAni_character != null)
        {
            m_boneAni_character.SetMoveAnimationSpeed(24.0f * moveSpeed);
        }
    }

    /// <summary>
    /// Movement input is accepted only when the character is not jumping and is in Stand, Move or
    /// Damage.
    /// </summary>
    public bool IsCanContollState()
    {
        if (m_isJumping)
        {
            return false;
        }

        switch (m_currentState)
        {
            case State.Stand:
            case State.Move:
            case State.Damage:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Bends one movement step toward the magnet target, changing both direction and moveSpeed in
    /// place. The pull takes the cardinal direction of the larger axis gap, then merges with the
    /// player's own m_lastMoveDirection. The player's direction is kept while its resulting speed
    /// is positive; otherwise the pull direction wins with the leftover speed.
    /// </summary>
    private void CheckFulling(Vector2 fullingPosition, ref PririRix.MDirection.Direction direction, Vector3 position, ref float moveSpeed)
    {
        if (!m_isFulling)
        {
            return;
        }

        // Within 0.2 of the target on both axes the step is left alone, which stops the player
        // jittering around the point.
        float checkValue = 0.2f;
        float distanceX = fullingPosition.x - position.x;
        float distanceY = fullingPosition.y - position.y;
        float absX = Mathf.Abs(distanceX);
        float absY = Mathf.Abs(distanceY);

        if (Mathf.Max(absX, absY) < checkValue)
        {
            return;
        }

        // Equal gaps on both axes fall to the vertical branch, e.g. gaps of 0.5 and 0.5 pick Up or
        // Down.
        if (absX > absY)
        {
            if (distanceX > 0)
            {
                direction = PririRix.MDirection.Direction.Right;
            }
            else
            {
                direction = PririRix.MDirection.Direction.Left;
            }
        }
        else
        {
            if (distanceY > 0)
            {
                direction = PririRix.MDirection.Direction.Up;
            }
            else
            {
                direction = PririRix.MDirection.Direction.Down;
            }
        }

        // No input: MoveControllerUpdate has already set the speed to 0, so the result is exactly
        // the pull speed in the pull direction.
        if (m_lastMoveDirection == PririRix.MDirection.Direction.None)
        {
            moveSpeed += m_fullingSpeed;
        }
        else
        {
            if (m_lastMoveDirection == direction)
            {
                moveSpeed += m_fullingSpeed;
            }
            else
            {
                // Opposite input subtracts the pull. Example: speed 2.5 against a pull of 6 gives
                // -3.5, so the direction becomes the pull direction at speed 3.5. Against a pull
                // of 2, the player keeps its own direction at 0.5.
                if (PririRix.MDirection.Inverse(m_lastMoveDirection) == direction)
                {
                    moveSpeed -= m_fullingSpeed;
                    if (moveSpeed > 0)
                    {
                        direction = m_lastMoveDirection;
                    }
                    else
                    {
                        moveSpeed *= -1;
                    }
                }
                else
                {
                    // Perpendicular input: half the pull is added when the target lies ahead of
                    // the player on the player's own axis, otherwise half is subtracted.
                    if (PririRix.MDirection.IsHorizontal(direction))
                    {
                        if (m_lastMoveDirection == PririRix.MDirection.Direction.Up && distanceY > 0)
                        {
                            moveSpeed += (m_fullingSpeed * 0.5f);
                        }
                        else if (m_lastMoveDirection == PririRix.MDirection.Direction.Down && distanceY < 0)
                        {
                            moveSpeed += (m_fullingSpeed * 0.5f);
                        }
                        else
                        {
                            moveSpeed -= (m_fullingSpeed * 0.5f);
                        }
                    }
                    else if (PririRix.MDirection.IsVertical(direction))
                    {
                        if (m_lastMoveDirection == PririRix.MDirection.Direction.Right && distanceX > 0)
                        {
                            moveSpeed += (m_fullingSpeed * 0.5f);
                        }
                        else if (m_lastMoveDirection == PririRix.MDirection.Direction.Left && distanceX < 0)
                        {
                            moveSpeed += (m_fullingSpeed * 0.5f);
                        }
                        else
                        {
                            moveSpeed -= (m_fullingSpeed * 0.5f);
                        }
                    }
                    // As in the opposite case, a positive result keeps the player's direction, and
                    // anything else takes the pull direction with the sign removed. An exact 0
                    // therefore also takes the pull direction.
                    if (moveSpeed > 0)
                    {
                        direction = m_lastMoveDirection;
                    }
                    else
                    {
                        moveSpeed *= -1;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Scales the step speed linearly over the ramp. Example: with base 1.0 and a timer of 0.25, a
    /// quarter of full speed is used; once the timer reaches the base, speed is left unchanged. The
    /// timer grows by each step's own deltaTime, so sub-stepping does not change the ramp length.
    /// </summary>
    private void CheckAccelate(ref float moveSpeed, float deltaTime)
    {
        if (m_isAccelate)
        {
            m_current_accelateTime += deltaTime;
            if (m_current_accelateTime < m_base_accelateTime)
            {
                moveSpeed *= (m_current_accelateTime / m_base_accelateTime);
            }
        }
    }

    /// <summary>
    /// Called when the state becomes Move, after SetState has stored the old state in
    /// m_beforeState. With m_isResetChangeDirection true, entering from another state rewinds to 0
    /// and Move-to-Move rewinds to the partial start. With it false, entering from another state
    /// rewinds to the partial start and Move-to-Move keeps the timer.
    /// </summary>
    private void ResetAccelateTime()
    {
        if (m_isResetChangeDirection)
        {
            if (m_beforeState != State.Move)
            {
                m_current_accelateTime = 0.0f;
            }
            else
            {
                m_current_accelateTime = m_base_accelateTime * m_start_accelateTime;
            }
        }
        else
        {
            if (m_beforeState != State.Move)
            {
                m_current_accelateTime = m_base_accelateTime * m_start_accelateTime;
            }
        }
    }

    /// <summary>
    /// Returns true while the player should stay held against an obstacle. It adds the whole
    /// frame's Time.deltaTime, not the slice time, so each slice of a sub-stepped frame adds a full
    /// frame's time.
    /// </summary>
    private bool CheckStune()
    {
        if (m_isCreshStun)
        {
            m_current_stuneTime += Time.deltaTime;
            if (m_current_stuneTime < m_base_stuneTime)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Called on every free step, so the pause starts over each time the player becomes blocked
    /// again.
    /// </summary>
    private void ResetStuneTime()
    {
        m_current_stuneTime = 0.0f;
    }

    /// <summary>
    /// One movement step. It applies acceleration, handles the no-input case, lets the magnet
    /// adjust direction and speed, and then hands off to the collision test that returns the new
    /// position.
    /// </summary>
    private Vector3 MoveControllerUpdate(PririRix.MDirection.Direction lastMovedirection, Vector3 position, float deltaTime)
    {
        float moveSpeed = m_moveSpeed;

        CheckAccelate(ref moveSpeed, deltaTime);


        PririRix.MDirection.Direction direction = lastMovedirection;
        switch (direction)
        {
            // Without input, a step exists only for the magnet; the speed starts at 0 so that the
            // pull alone moves the player.
            case PririRix.MDirection.Direction.None:
                if (!m_isFulling)
                {
                    return position;
                }
                moveSpeed = 0.0f;
                break;
        }

        // May replace the step's direction and speed with the magnet-adjusted values computed from
        // the stored pull target.
        CheckFulling(m_fullingPosition, ref direction, position, ref moveSpeed);


        return MoveDirectionOverlap(direction, position, moveSpeed, deltaTime);
    }

    /// <summary>
    /// A pull starts only when none is active, so the first source keeps its target and speed until
    /// UnMagnetic.
    /// </summary>
    public void OnMagnetic(Vector2 position, float speed)
    {
        if (m_isFulling)
        {
            return;
        }
        m_isFulling = true;
        m_fullingPosition = position;
        m_fullingSpeed = speed;
    }

    public void UnMagnetic()
    {
        m_isFulling = false;
    }

    /// <summary>
    /// Collision test for one step. It places a one-unit box at the predicted position, trims it to
    /// the half that leads in the movement direction, and looks up colliders on the move layer.
    /// Each collider's tag decides whether the step stops and snaps to the grid, ignores it, pushes
    /// it, or slides sideways. With nothing in the way, the character moves by the full step.
    /// </summary>
    private Vector3 MoveDirectionOverlap(PririRix.MDirection.Direction direction, Vector3 position, float moveSpeed, float deltaTime)
    {
        Vector2 move = PririRix.MDirection.GetVector(direction); ;
        // The cell the character rounds to; MoveAssist uses it to choose the cell to slide toward.
        Point2D point = new Point2D(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y));

        // The box runs from the moved position to one unit further on both axes.
        Vector2 moveDistance = move * moveSpeed * deltaTime;
        Vector2 start = position;
        start += moveDistance;
        Vector2 end = start + Vector2.one;

        // 콜라이더 사이즈에 따른 체크
        if ( m_changeColliderSize)
        {   
            // Shrinks the box on every side by 1 - m_colliderSize; size 0.8 turns a 1×1 box into a
            // 0.6×0.6 one.
            start += new Vector2(1- m_colliderSize, 1 - m_colliderSize);
            end -= new Vector2(1 - m_colliderSize, 1 - m_colliderSize);
        }

        // 라인에 걸리지 않도록.. .
        Vector2 addPosition = Vector2.zero;
        // Narrows the axis across the movement by 0.05 on each side, so a neighbour in the next
        // row or column that only touches the edge is not hit.
        float adjustValue = 0.05f;
        if (PririRix.MDirection.IsHorizontal(direction))
        {
            addPosition = new Vector2(0.0f, adjustValue);
        }
        else if (PririRix.MDirection.IsVertical(direction))
        {   
            addPosition = new Vector2(adjustValue, 0.0f);
        }
        start += addPosition;
        end -= addPosition;

        // 이동할려고 하는 방향 쪽 충돌체 체크를 줄이기 위해 좀 땡기는 부분.?
        if (move.x > 0 ) { start.x += 0.5f; }
        else if (move.x < 0) { end.x -= 0.5f; }
        else if (move.y > 0) { start.y += 0.5f; }
        else if (move.y < 0) {  end.y -= 0.5f; }

        // The box has also been cut to its leading half along the movement. Example: at (3,5)
        // moving right by 0.1, the box runs from (3.6, 5.05) to (4.1, 5.95).
        Collider2D[] cols = Physics2D.OverlapAreaAll(start, end, MSettings.Shift_Layer_Move);

        // Holds the last accepted slide offset. A later collider overwrites an earlier one, and
        // any collider that refuses a slide ends the step at once.
        Vector2 assistPos = Vector2.zero;

        
        foreach (Collider2D col in cols)
        {           
            // Tags are compared by string hash against the values held in MSettings.
            int tagHashCode = col.tag.GetHashCode();
            // Walls never allow sliding; the movement axis snaps to the nearest whole unit.
            if (tagHashCode == MSettings.Wall)
            {
                return RoundDirection(direction, position, Vector2.zero);
            }
            if (tagHashCode == MSettings.Tile)
            {
                Vector2 newAssistPos = MoveAssist(ObjectManager.ObjectType.Tile, col, direction, position, point, moveSpeed, deltaTime);
                if (newAssistPos == Vector2.zero)
                {
                    return RoundDirection(direction, position, Vector2.zero);
                }
                assistPos = newAssistPos;
            }
            else if (tagHashCode == MSettings.Block)
            {
                // While a UFO or broken UFO is ridden, blocks are passed over.
                switch (m_currentVehicle)
                {
                    case Vehicle.UFO:
                    case Vehicle.BROKEN_UFO:
                        continue;
                }


                // 이동할 수 있는 블럭인가 ( 블럭 예외처리 )
                if (IsCanMoveBlock(col))
                {
                    // The block was already overlapped and is still within one unit, so it does
                    // not block this step.
                    continue;
                }

                // 현재 위치(블럭에 걸쳐있는 위치) 에서 이동할려는 방향이 이동할수 있는건가
                if (!MMapManager.Instance.IsDirectionIsFree(m_position, direction, m_canMoveCollider))
                {
                    // When the map reports the direction from the current cell as not free, this
                    // block is skipped here.
                    continue;
                }

                Vector2 newAssistPos = MoveAssist(ObjectManager.ObjectType.Block, col, direction, position, point, moveSpeed, deltaTime);
                // A block that is already moving stops the player in place: RoundDirection with
                // None leaves the position unchanged unless m_changeColliderSize is set, in which
                // case the offset is added.
                if (col.transform.parent.GetComponent<MBlock>().m_isMoving)
                {
                    return RoundDirection(PririRix.MDirection.Direction.None, position, newAssistPos);
                }

                if (newAssistPos == Vector2.zero)
                {
                    return RoundDirection(direction, position, Vector2.zero);
                }
                // The step does not stop here; the slide is kept unless a later collider refuses.
                assistPos = newAssistPos;
            }
            else if (tagHashCode == MSettings.Object)
            {
                // 이동할 수 있는 블럭인가 ( 블럭 예외처리 )
                if (IsCanMoveObject(col))
                {
                    // Objects follow the same pass-through rule as blocks.
                    continue;
                }


                Vector2 newAssistPos = MoveAssist(ObjectManager.ObjectType.Object, col, direction, position, point, moveSpeed, deltaTime);
                if (newAssistPos == Vector2.zero)
                {
                    return RoundDirection(direction, position, Vector2.zero);
                }
                assistPos = newAssistPos;
            }
            else if (tagHashCode == MSettings.Npc)
            {
                Vector2 newAssistPos = MoveAssist(ObjectManager.ObjectType.Npc, col, direction, position, point, moveSpeed, deltaTime);
                if (newAssistPos == Vector2.zero)
                {
                    return RoundDirection(direction, position, Vector2.zero);
                }
                assistPos = newAssistPos;
            }
            else if (tagHashCode == MSettings.Bubble)
            {
                // 이동할 수 있는 물풍선인가
                if (IsCanMoveBubble(col))
                {
                    // A bubble the player still stands on, such as one just placed, does not
                    // block.
                    continue;
                }

                Vector2 newAssistPos = MoveAssist(ObjectManager.ObjectType.Bubble, col, direction, position, point, moveSpeed, deltaTime);
                if (newAssistPos == Vector2.zero)
                {
                    return RoundDirection(direction, position, Vector2.zero);
                }
                assistPos = newAssistPos;
            }
            else if (tagHashCode == MSettings.Monster)
            {
                // 이동할 수 있는 몬스터인가
                if (IsCanMoveMonster(col))
                {
                    // Monster pass-through rule. Any other monster reaches MoveAssist, which
                    // pushes it and never slides, so the step always stops there.
                    continue;
                }

                Vector2 newAssistPos = MoveAssist(ObjectManager.ObjectType.Monster, col, direction, position, point, moveSpeed, deltaTime);
                if (newAssistPos == Vector2.zero)
                {
                    return RoundDirection(direction, position, Vector2.zero);
                }
                assistPos = newAssistPos;
            }
            else
            {
                // Any other tag is only logged and otherwise ignored.
                Debug.Log(col.tag + "랑 부딛혔는데.. 처리안함");
            }
        }

        // A slide replaces the forward step: the movement axis snaps to the grid and only the
        // sideways offset is added.
        if (assistPos != Vector2.zero)
        {
            return RoundDirection(direction, position, assistPos);
        }
        else
        {
            // Free step: the stun pause is cleared before moving.
            ResetStuneTime();

            position += (Vector3)moveDistance;
        }

        return position;
    }

    /// <summary>
    /// Checks whether a recorded overlapping object may still be walked through. Once it is a full
    /// unit or more away from the move collider on either axis, it is dropped from the list and
    /// blocks from then on.
    /// </summary>
    private bool IsCanMoveObject(Collider2D col)
    {
        if (m_canMoveObject.Contains(col))
        {
            Vector3 objectPosition = col.transform.position;
            Vector3 currentPosition = m_moveColliderTransform.position;
            if (Mathf.Abs(objectPosition.x - currentPosition.x) >= 1.0f || Mathf.Abs(objectPosition.y - currentPosition.y) >= 1.0f)
            {
                RemoveCanMoveObject(col);
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Block version of the pass-through rule.
    /// </summary>
    private bool IsCanMoveBlock(Collider2D col)
    {
        if (m_canMoveBlock.Contains(col))
        {
            Vector3 blockPosition = col.transform.position;
            Vector3 currentPosition = m_moveColliderTransform.position;
            if (Mathf.Abs(blockPosition.x - currentPosition.x) >= 1.0f || Mathf.Abs(blockPosition.y - currentPosition.y) >= 1.0f)
            {
                RemoveCanMoveBlock(col);
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Monster version of the pass-through rule.
    /// </summary>
    private bool IsCanMoveMonster(Collider2D col)
    {
        if (m_canMoveMonster.Contains(col))
        {
            Vector3 blockPosition = col.transform.position;
            Vector3 currentPosition = m_moveColliderTransform.position;
            if (Mathf.Abs(blockPosition.x - currentPosition.x) >= 1.0f || Mathf.Abs(blockPosition.y - currentPosition.y) >= 1.0f)
            {
                RemoveCanMoveMonster(col);
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Bubble version of the rule; this is what lets a player walk off a bubble placed under them.
    /// </summary>
    private bool IsCanMoveBubble(Collider2D col)
    {
        if (m_canMoveBubbles.Contains(col))
        {
            Vector3 blockPosition = col.transform.position;
            Vector3 currentPosition = m_moveColliderTransform.position;
            if (Mathf.Abs(blockPosition.x - currentPosition.x) >= 1.0f || Mathf.Abs(blockPosition.y - currentPosition.y) >= 1.0f)
            {
                RemoveCanMoveBubble(col);
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the position for a blocked or sliding step. With m_changeColliderSize the offset is
    /// simply added. Otherwise the movement axis is rounded to a whole unit and the offset is added
    /// on the other axis; for None neither applies and the position comes back unchanged. Example:
    /// moving right at x 3.47 gives x 3.
    /// </summary>
    private Vector3 RoundDirection(PririRix.MDirection.Direction direction, Vector3 position, Vector2 addPos)
    {
        Vector3 newPosition = position;

        if (m_changeColliderSize)
        {
            newPosition.x += addPos.x;
            newPosition.y += addPos.y;
            return newPosition;
        }

        if (PririRix.MDirection.IsHorizontal(direction))
        {
            newPosition.x = Mathf.RoundToInt(newPosition.x);
            newPosition.y += addPos.y;
        }
        else if (PririRix.MDirection.IsVertical(direction))
        {
            newPosition.x += addPos.x;
            newPosition.y = Mathf.RoundToInt(newPosition.y);
        }

        return newPosition;
    }

    /// <summary>
    /// Sideways offset below which tiles, objects, NPCs and blocks give no slide; SetTempData sets
    /// it to 1 - slipRange.
    /// </summary>
    private float m_moveAssistSize = 0.1f;
    /// <summary>
    /// Offset below which a block is pushed instead of slid around. With both values at their
    /// default of 0.1, a block is either pushed or slid around.
    /// </summary>
    private float m_pushBlockCheckSize = 0.1f;
    /// <summary>
    /// Offset below which a bubble is pushed, when pushing is enabled.
    /// </summary>
    private float m_pushBubbleCheckSize = 0.5f;

    /// <summary>
    /// Decides what happens at one obstacle. The offset between the character's cell centre and the
    /// obstacle, across the movement, picks the slide side. Near-centred hits push blocks, bubbles
    /// and monsters, while hits far enough off-centre return a sideways step. Vector2.zero means
    /// the step is refused, which the caller turns into a stop.
    /// </summary>
    private Vector2 MoveAssist(ObjectManager.ObjectType objectType, Collider2D col2D, PririRix.MDirection.Direction direction, Vector3 position, Point2D point, float moveSpeed, float deltaTime)
    {
        // Centre of the character's cell.
        Vector3 myPosition = position + new Vector3(0.5f, 0.5f, 0.0f);
        Vector3 otherPosition = col2D.transform.position;

        float distance = 0.0f;
        PririRix.MDirection.Direction assistDirection = PririRix.MDirection.Direction.None; ;
        // Moving sideways compares heights: a positive offset means the character is above the
        // obstacle and slides Up. An offset of exactly 0 leaves assistDirection at None.
        if (PririRix.MDirection.IsHorizontal(direction))
        {
            distance = myPosition.y - otherPosition.y;
            if (distance > 0.0f)
            {
                assistDirection = PririRix.MDirection.Direction.Up;
            }
            else if (distance < 0.0f)
            {
                assistDirection = PririRix.MDirection.Direction.Down;
            }
        }
        else if (PririRix.MDirection.IsVertical(direction))
        {
            distance = myPosition.x - otherPosition.x;
            if (distance > 0.0f)
            {
                assistDirection = PririRix.MDirection.Direction.Right;
            }
            else if (distance < 0.0f)
            {
                assistDirection = PririRix.MDirection.Direction.Left;
            }
        }

        // For an edge collider lying across the slide axis, the offset is measured to a line half
        // a unit from its transform rather than to the transform itself.
        if (col2D is EdgeCollider2D)
        {
            // edge collider와 이동계산을 하는 특별함
            if (PririRix.MDirection.IsVertical(assistDirection) )
            {
                if (MSettings.IsEdgeCollider2DHorizontal(col2D))
                {
                    if (assistDirection == PririRix.MDirection.Direction.Up)
                    {
                        distance = myPosition.y - (otherPosition.y - 0.5f);
                    }
                    else if (assistDirection == PririRix.MDirection.Direction.Down)
                    {
                        distance = myPosition.y - (otherPosition.y + 0.5f);
                    }
                }
            }
            else if (PririRix.MDirection.IsHorizontal(assistDirection) )
            {
                if (MSettings.IsEdgeCollider2DVertical(col2D))
                {
                    if (assistDirection == PririRix.MDirection.Direction.Right)
                    {
                        distance = myPosition.x - (otherPosition.x - 0.5f);
                    }
                    if (assistDirection == PririRix.MDirection.Direction.Left)
                    {
                        distance = myPosition.x - (otherPosition.x + 0.5f);
                    }
                }
            }
        }

        // isCanAssist stays false for pushes and for near-centred hits, so those return zero and
        // stop the step.
        bool isCanAssist = false;
        float absValue = Mathf.Abs(distance);
        switch (objectType)
        {
            case ObjectManager.ObjectType.Tile:
                if (absValue < m_moveAssistSize)
                {
                    break;
                }
                isCanAssist = true;
                break;
            case ObjectManager.ObjectType.Block:
                // Nearly head-on, the block is pushed, and it still stops the character this step.
                if (absValue < m_pushBlockCheckSize)
                {
                    PushBlock(col2D, direction);
                }
                else if (absValue < m_moveAssistSize)
                {
                    break;
                }
                else
                {
                    isCanAssist = true;
                }
                break;
            case ObjectManager.ObjectType.Object:
                if (absValue < m_moveAssistSize)
                {
                    break;
                }
                isCanAssist = true;
                break;
            case ObjectManager.ObjectType.Npc:
                if (absValue < m_moveAssistSize)
                {
                    break;
                }
                isCanAssist = true;
                break;
            // Monsters are always pushed and never slid around.
            case ObjectManager.ObjectType.Monster:
                PushMonster(col2D, direction);
                break;
            case ObjectManager.ObjectType.Bubble:
                 // Bubbles use a wider push window (0.5) than blocks, and only while the push
                 // ability is on, which is never while riding.
                 if (m_isCanPushBubble && absValue < m_pushBubbleCheckSize)
                {
                    PushBubble(col2D, direction);
                }
                else if (absValue < m_moveAssistSize)
                {
                    break;
                }
                else
                {
                    isCanAssist = true;
                }
                break;
            default:
                break;
        }

        Vector2 assist = Vector2.zero;
        if (isCanAssist)
        {
            // A slide waits out the stun pause first; while CheckStune returns true, the step is
            // refused.
            if (absValue < m_stunDistance)
            {
                if (CheckStune())
                {
                    return Vector2.zero;
                }

            }

            // Target cell for the slide: the character's own cell when the offset is 0.5 or more,
            // otherwise the neighbouring cell in the slide direction.
            Point2D assistPosition = point;
            if (absValue < 0.5f)
            {
                assistPosition = point + assistDirection;
            }

            float limitDis = 0.0f;
            float assistMoveSpeed = (moveSpeed * deltaTime);

            if (PririRix.MDirection.IsHorizontal(assistDirection))
            {
                limitDis = Mathf.Abs(position.x - assistPosition.X);
            }
            else if (PririRix.MDirection.IsVertical(assistDirection))
            {
                limitDis = Mathf.Abs(position.y - assistPosition.Y);
            }

            // The slide never goes past the target cell. Example: at y 5.3 sliding toward a cell
            // at y 6, the limit is 0.7, so a step of 4 × 0.0167 ≈ 0.067 is used in full.
            if (assistMoveSpeed > limitDis)
            {
                assistMoveSpeed = limitDis;
            }
            assist = PririRix.MDirection.GetVector(assistDirection) * assistMoveSpeed;

            // 자동보정시 이동하려는 방향에 타일이나 블럭 오브젝트.. 등 이 있는지 체크해서 이동을 할지 말지 결정한다.
            if (!MMapManager.Instance.IsCanPushAndMoveDirection(assistPosition, direction, m_canMoveCollider, null, m_isCanPushBubble))
            {
                // The slide is refused when the map reports that the target cell cannot be entered
                // or pushed into along the original direction.
                return Vector2.zero;
            }
        }
        return assist;
    }

    /// <summary>
    /// Pushes only when the block accepts both the check and the push, and then reports the push to
    /// the game manager.
    /// </summary>
    private void PushBlock(Collider2D col2D, PririRix.MDirection.Direction direction)
    {
        MBlock block = col2D.transform.parent.GetComponent<MBlock>();
        if (block.IsCanPush(direction) && block.TryPush(direction))
        {
            MGameManager.Instance.SendBlockPush(this, block, direction);
        }
    }

    /// <summary>
    /// The push is only reported through the game manager; the bubble is not moved here.
    /// </summary>
    private void PushBubble(Collider2D col2D, PririRix.MDirection.Direction direction)
    {
        // col bubble
        MBubble bubble = col2D.transform.parent.GetComponent<MBubble>();
        if (bubble.IsCanPush(direction, false))
        {
            MGameManager.Instance.SendBubblePush(this, bubble, direction);
        }
    }

    /// <summary>
    /// Tap-to-move: when control is allowed, it starts a path move to the cell with no completion
    /// callback.
    /// </summary>
    public void OnChangePoint(Point2D point)
    {
        if (!m_isCanControll)
        {
            return;
        }
        if (!IsCanContollState())
        {
            return;
        }
        DefaultTargetMove(point, null);
    }

    /// <summary>
    /// Tells the monster it was pushed; the player's step still stops.
    /// </summary>
    private void PushMonster(Collider2D col2D, PririRix.MDirection.Direction direction)
    {
        MMonster monster = col2D.transform.parent.GetComponent<MMonster>();
        monster.OnPush(direction);
    }

    /// <summary>
    /// Short-touch movement. The configured type decides whether the move ends at the next grid
    /// stop (Position) or after a set travel length (Distance). A running short-touch coroutine is
    /// stopped before the new one starts.
    /// </summary>
    public void OnShotTouch(PririRix.MDirection.Direction direction)
    {
        float nextPoint = -1.0f;
        switch(MGameManager.Instance.m_shortTouchType)
        {
            case MGameManager.ShortTouchType.Position:
                // For Position, the stop coordinate on the movement axis is computed up front from
                // the current transform.
                nextPoint = GetNextPosition(m_transform.position, direction, MGameManager.Instance.m_shortTouchValue);
                if (m_isPlayShotTouch)
                {
                    if (m_maxMoveCourtine != null)
                    {
                        StopCoroutine(m_maxMoveCourtine);
                    }
                }
                m_maxMoveCourtine = StartCoroutine(MoveOptionPosition(direction, nextPoint));
                break;
            case MGameManager.ShortTouchType.Distance:
                if (m_isPlayShotTouch)
                {
                    if (m_maxMoveCourtine != null)
                    {
                        StopCoroutine(m_maxMoveCourtine);
                    }
                }
                m_maxMoveCourtine = StartCoroutine(MoveOptionDistance(direction, MGameManager.Instance.m_shortTouchValue));
                break;
        }
    }

    /// <summary>
    /// Finds the next stop on a grid of steps of value within the current unit, in the movement
    /// direction. Example with value 0.5 at x 3.3: Right returns 3.5, while Left tries 0.5, then
    /// 0.0, and returns 3.0. At exactly 3.5, Right returns 4.0 because the comparison is strict.
    /// Returns -1 for None.
    /// </summary>
    private float GetNextPosition(Vector2 currentPosition, PririRix.MDirection.Direction direction, float value)
    {
        switch (direction)
        {
            case PririRix.MDirection.Direction.Left:
                {
                    float arrivedValue = 1.0f - value;
                    float divResult = currentPosition.x - Mathf.FloorToInt(currentPosition.x);
                    while (true)
                    {
                        if (divResult > arrivedValue)
                        {
                            return arrivedValue + Mathf.FloorToInt(currentPosition.x);
                        }
                        arrivedValue -= value;
                    }
                }
            case PririRix.MDirection.Direction.Right:
                {
                    float arrivedValue = value;
                    float divResult = currentPosition.x - Mathf.FloorToInt(currentPosition.x);
                    while (true)
                    {
                        if (divResult < arrivedValue)
                        {
                            return arrivedValue + Mathf.FloorToInt(currentPosition.x);
                        }
                        arrivedValue += value;
                    }
                }
            case PririRix.MDirection.Direction.Down:
                {
                    float arrivedValue = 1.0f - value;
                    float divResult = currentPosition.y - Mathf.FloorToInt(currentPosition.y);
                    while (true)
                    {
                        if (divResult > arrivedValue)
                        {
                            return arrivedValue + Mathf.FloorToInt(currentPosition.y);
                        }
                        arrivedValue -= value;
                    }
                }
            case PririRix.MDirection.Direction.Up:
                {
                    float arrivedValue = value;
                    float divResult = currentPosition.y - Mathf.FloorToInt(currentPosition.y);
                    while (true)
                    {
                        if (divResult < arrivedValue)
                        {
                            return arrivedValue + Mathf.FloorToInt(currentPosition.y);
                        }
                        arrivedValue += value;
                    }
                }
        }
        return -1.0f;
    }

    /// <summary>
    /// Direction request from player input. It cancels any short touch in progress and sends the
    /// change. The local movement direction is assigned only when OnChangeDirectionServer is
    /// called.
    /// </summary>
    public void OnChangeDirection(PririRix.MDirection.Direction direction)
    {
        m_isPlayShotTouch = false;
        if (MGameManager.Instance != null)
        {
            MGameManager.Instance.SendDirectionChange(this, direction);
        }
    }

    /// <summary>
    /// Keeps a short-touch move going until the axis reaches arrivedValue or the character stops.
    /// It sends direction changes straight to the manager rather than through OnChangeDirection, so
    /// it never clears its own flag; an outside OnChangeDirection call does, which ends it on the
    /// next frame.
    /// </summary>
    IEnumerator MoveOptionPosition(PririRix.MDirection.Direction direction, float arrivedValue)
    {
        m_isPlayShotTouch = true;
        MGameManager.Instance.SendDirectionChange(this, direction);
        while (true)
        {
            // Yielding first gives ControllerUpdate a frame to record movement before the checks.
            yield return null;
            if (!m_isPlayShotTouch)
            {
                break;
            }
            // No movement on the last frame means blocked or stopped, so movement is cancelled and
            // the coroutine finishes.
            if (m_moveDistanceFrame == Vector3.zero)
            {
                MGameManager.Instance.SendDirectionChange(this, PririRix.MDirection.Direction.None);
                break;
            }
            switch(direction)
            {
                case PririRix.MDirection.Direction.Up:
                    {
                        Vector3 position = m_transform.position;
                        // Reaching the stop sends None; the loop then ends on a later frame, once
                        // no movement is recorded.
                        if (position.y >= arrivedValue)
                        {
                            MGameManager.Instance.SendDirectionChange(this, PririRix.MDirection.Direction.None);
                        }
                    }
                    break;
                case PririRix.MDirection.Direction.Down:
                    {
                        Vector3 position = m_transform.position;
                        if (position.y <= arrivedValue)
                        {
                            MGameManager.Instance.SendDirectionChange(this, PririRix.MDirection.Direction.None);
                        }
                    }
                    break;
                case PririRix.MDirection.Direction.Left:
                    {
                        Vector3 position = m_transform.position;
                        if (position.x <= arrivedValue)
                        {
                            MGameManager.Instance.SendDirectionChange(this, PririRix.MDirection.Direction.None);
                        }
                    }
                    break;
                case PririRix.MDirection.Direction.Right:
                    {
                        if (m_transform.position.x >= arrivedValue)
                        {
                            MGameManager.Instance.SendDirectionChange(this, PririRix.MDirection.Direction.None);
                        }
                    }
                    break;
            }
        }

        m_isPlayShotTouch = false;
    }

    /// <summary>
    /// Distance short touch: sums the absolute x and y movement each frame and stops once the total
    /// passes distance. Example: distance 1.0 with 0.3 per frame stops after the fourth frame, at
    /// 1.2.
    /// </summary>
    IEnumerator MoveOptionDistance(PririRix.MDirection.Direction direction, float distance)
    {
        m_isPlayShotTouch = true;
        MGameManager.Instance.SendDirectionChange(this, direction);
        float realDistance = 0.0f;
        while (true)
        {
            yield return null;
            if (!m_isPlayShotTouch)
            {
                break;
            }
            if (m_moveDistanceFrame == Vector3.zero)
            {
                MGameManager.Instance.SendDirectionChange(this, PririRix.MDirection.Direction.None);
                break;
            }

            realDistance += Mathf.Abs(m_moveDistanceFrame.x);
            realDistance += Mathf.Abs(m_moveDistanceFrame.y);
            if (realDistance > distance)
            {
                MGameManager.Instance.SendDirectionChange(this, PririRix.MDirection.Direction.None);
                break;
            }
        }

        m_isPlayShotTouch = false;
    }

    /// <summary>
    /// Eases the visual child back to its resting local offset after a server correction. In
    /// self-move PVP it closes 5 × gap × deltaTime per frame, snapping into place within 0.1 or
    /// when more than 1 unit away on either axis. Otherwise it snaps at once.
    /// </summary>
    IEnumerator AssistPosition(Vector3 position)
    {
        if (MGameManager.Instance.m_isPVPSelfMove)
        {
            while (true)
            {
                Vector3 gab = position - m_visualObejctTransform.localPosition;
                float x = Mathf.Abs(gab.x);
                float y = Mathf.Abs(gab.y);
                if (x < 0.1f && y < 0.1f)
                {
                    m_visualObejctTransform.localPosition = position;
                    yield break;
                }
                if(x > 1.0f || y > 1.0f)
                {
                    m_visualObejctTransform.localPosition = position;
                    yield break;
                }
                m_visualObejctTransform.Translate(new Vector3(gab.x * 5 * Time.deltaTime, gab.y * 5 * Time.deltaTime, 0));
                yield return null;
            }
        }
        else
        {
            m_visualObejctTransform.localPosition = position;
        }
    }

    /// <summary>
    /// Applies a direction and position from the game manager. The logical position jumps to
    /// localPosition while the visual object keeps its world position, and AssistPosition then
    /// eases the visual back, so corrections do not pop on screen.
    /// </summary>
    public void OnChangeDirectionServer(PririRix.MDirection.Direction direction, Vector3 localPosition)
    {
        m_beforeDirection = m_currentDirection;
        m_lastMoveDirection = direction;
        // Facing is kept when the new direction is None, so a stopped character still faces the
        // way it last moved.
        if (direction != PririRix.MDirection.Direction.None)
        {
            m_currentDirection = direction;
        }
       
        // Outside movable states, only the direction fields change.
        if (!IsCanMoveState())
        {
            return;
        }

        Vector3 position = m_visualObejctTransform.position;
        SetPosition(localPosition);
        m_visualObejctTransform.position = position;
        // z of the visual object is cleared after its world position is restored.
        Vector3 localLocalPosition = m_visualObejctTransform.localPosition;
        localLocalPosition.z = 0.0f;
        m_visualObejctTransform.localPosition = localLocalPosition;
        if (m_gameObject.activeInHierarchy)
        {
            // Coroutines run only on active objects. The state then becomes Stand or Move from the
            // new direction.
            StartCoroutine(AssistPosition(new Vector3(0.5f, 0.15f, 0.0f)));
            OnChangeCanMoveState();
        }
    }

    /// <summary>
    /// None gives Stand and any other direction gives Move; entering Move also rewinds
    /// acceleration.
    /// </summary>
    void OnChangeCanMoveState()
    {
        if (m_lastMoveDirection == PririRix.MDirection.Direction.None)
        {
            SetState(State.Stand);
        }
        else
        {
            SetState(State.Move);
        }
    }
    public void OnClickBubbleButton()
    {
        if (!IsCanMoveState())
        {
            return;
        }
        // Any idle motion is stopped before the request is sent.
        StopStandMotion();
        MGameManager.Instance.SendOnClickBubbleButton(this);
    }

    /// <summary>
    /// Chooses the bubble-button action in priority order: bursting timer bubbles, then throwing
    /// the bubble on the current cell, then placing a new one.
    /// </summary>
    public BubbleButtonAction GetBubbleButtonAction()
    {
        if (!m_isCanControll)
        {
            return BubbleButtonAction.None;
        }

        if (!IsCanMoveState())
        {
            return BubbleButtonAction.None;
        }

        if (IsCanBurstTimerBubble())
        {
            return BubbleButtonAction.BurstTimerBubble;
        }

        if (IsCanThrowBubble(m_position))
        {
            return BubbleButtonAction.ThrowBubble;
        }

        if (IsCanMakeBubble(m_position))
        {
            return BubbleButtonAction.MakeBubble;
        }

        return BubbleButtonAction.None;
    }

    public void OnBubbleButtonAction(BubbleButtonAction action, Point2D point)
    {
        switch (action)
        {
            case BubbleButtonAction.MakeBubble:
                MakeBubble(point);
                break;
            case BubbleButtonAction.ThrowBubble:
                ThrowBubble(point);
                break;
            case BubbleButtonAction.BurstTimerBubble:
                BurstTimerBubble();
                break;
        }
    }

    /// <summary>
    /// Pooled bubbles created by InitBubble; an entry counts as free while it is not alive.
    /// </summary>
    private List<MBubble> m_bubbles = new List<MBubble>();
    /// <summary>
    /// Bubbles placed by the timer item, waiting for a manual burst.
    /// </summary>
    List<MBubble> m_timerBubbleList = new List<MBubble>();

    public bool IsCanBurstTimerBubble()
    {
        if (m_timerBubbleList.Count <= 0)
        {
            return false;
        }

        return true;
    }
    public void BurstTimerBubble()
    {
        if (!IsCanBurstTimerBubble())
        {
            return;
        }
        if (m_timerBubbleList.Count <= 0)
        {
            return;
        }

        // A copy is iterated so that entries can be removed from the real list inside the loop.
        List<MBubble> deleteList = new List<MBubble>();
        foreach (MBubble bubble in m_timerBubbleList)
        {
            deleteList.Add(bubble);
        }

        foreach (MBubble bubble in deleteList)
        {
            if (bubble.m_alive)
            {
                // Live bubbles burst unless they are moving; dead ones are dropped from the list.
                if (!bubble.m_isMoving)
                {
                    bubble.OnTimerBurst();
                }
            }
            else
            {
                m_timerBubbleList.Remove(bubble);
            }
        }
    }

    /// <summary>
    /// Cooldown flag for placing bubbles; ControllBubble clears it outside PVP and MakeBubbleDelay
    /// sets it again.
    /// </summary>
    private bool m_isCanMakeBubble = true;
    private float m_bubbleControllDelayTime = 0.1f;

    /// <summary>
    /// Runs after each bubble placement or throw. Outside PVP it blocks placing for 0.1 s, and for
    /// the owning player it also vibrates the device.
    /// </summary>
    private void ControllBubble()
    {
        if (!MGameManager.Instance.isPVP)
        {
            m_isCanMakeBubble = false;
            // Invoke finds the method by its name string, so MakeBubbleDelay must keep that name.
            Invoke("MakeBubbleDelay", m_bubbleControllDelayTime);
        }

        if (!MGameManager.Instance.IsOwner(this))
        {
            return;
        }

        Vibration.Vibrate(20);
    }

    void MakeBubbleDelay()
    {
        m_isCanMakeBubble = true;
    }

    /// <summary>
    /// A throw needs the glove ability, a bubble on the cell, and the character not to be actually
    /// moving while in the Move state.
    /// </summary>
    bool IsCanThrowBubble(Point2D point)
    {
        if (!m_isCanThrowBubble)
        {
            return false;
        }

        if (m_currentState == State.Move && m_moveDistanceFrame != Vector3.zero)
        {
            return false;
        }
        MBubble bubble = MBubbleManager.Instance.GetBubble(point.X, point.Y);
        if (bubble == null)
        {
            return false;
        }
        return true;
    }
    void ThrowBubble(Point2D point)
    {
        if (!m_isCanThrowBubble)
        {
            return;
        }
        MBubble bubble = MBubbleManager.Instance.GetBubble(point.X, point.Y);
        if (bubble == null)
        {
            return;
        }
        // The bubble is thrown in the facing direction with no delay.
        bubble.OnThrow(m_currentDirection, 0.0f, false);
        ControllBubble();
    }

    public bool IsHaveBubble()
    {
        if (GetCanMakeBubbleCount() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Free bubble slots: a cap of 3 with 2 placed leaves 1.
    /// </summary>
    public int GetCanMakeBubbleCount()
    {
        return m_maxBubbleCount - m_currentBubbleCount;
    }

    /// <summary>
    /// Placing needs a free slot, a finished cooldown and the bubble manager's approval of the
    /// cell.
    /// </summary>
    public bool IsCanMakeBubble(Point2D point)
    {
        if (!IsHaveBubble())
        {
            return false;
        }
        if (!m_isCanMakeBubble)
        {
            return false;
        }
        if (!MBubbleManager.Instance.IsCanMakeBubble(point))
        {
            return false;
        }
        return true;
    }

    public bool MakeBubble()
    {
        if (!IsCanMakeBubble(m_position))
        {
            return false;
        }
        OnMakeBubble(m_position);
        return true;
    }

    public void MakeBubble(Point2D point)
    {
        if (!IsCanMakeBubble(point))
        {
            return;
        }
        OnMakeBubble(point);
    }

    /// <summary>
    /// Sets up a pooled bubble as a normal, non-timer bubble with the current attack and power,
    /// tinted when ghost bubbles are active. Its move collider is then marked as passable so the
    /// player can walk off it.
    /// </summary>
    public MBubble OnMakeBubble(Point2D point)
    {
        // Callers check IsCanMakeBubble first; GetBubble returns null when every pooled bubble is
        // alive.
        MBubble bubble = GetBubble();
        bubble.SetPosition(point);
        bubble.SetAttack(m_attack);
        bubble.SetPower(m_bubblePower);
        bubble.SetTimerItem(false);
        bubble.SetBurstType(MBubble.BurstType.Normal);
        if (m_isGhostBubble)
        {
            bubble.SetAlpha(m_ghostAlpha);
        }
        else
        {
            bubble.SetAlpha(1.0f);
        }
        bubble.Init();
        AddCanMoveBubble(bubble.m_moveCollider);
        return bubble;
    }

    /// <summary>
    /// Takes the first pooled bubble that is not alive, starts the cooldown and counts it as
    /// placed.
    /// </summary>
    private MBubble GetBubble()
    {
        for (int i = 0; i < m_bubbles.Count; i++)
        {
            if (m_bubbles[i].m_alive)
            {
                continue;
            }
            ControllBubble();
            m_currentBubbleCount++;
            return m_bubbles[i];
        }
        return null;
    }

    /// <summary>
    /// Return callback given to each pooled bubble by LoadBubblePrefab; it frees one placed-bubble
    /// slot.
    /// </summary>
    private void ReturnBubble(MBubble bubble)
    {
        m_currentBubbleCount--;
    }

    public void InItDongeonMode()
    {
    }

    /// <summary>
    /// Reuses a pooled missile, or loads a new one and registers RecycleMissile so that it returns
    /// to the pool.
    /// </summary>
    public void ShotUserMissile()
    {
        MUserMissile missile = m_missilePool.Get();
        if (missile == null)
        {
            missile = ((GameObject)Instantiate(Resources.Load("Mprefab/Dongeon/UserMissile"), Vector3.zero, Quaternion.identity)).GetComponent<MUserMissile>();
            missile.SetRecycleDelegate(RecycleMissile);
        }
        missile.OnPush(m_transform.position, m_currentDirection, m_attack);
    }

    private void RecycleMissile(MWeapon missile)
    {
        m_missilePool.Add((MUserMissile)missile);
    }

    int _maxBubbleCount;
    int _bubblePower = 1;
    /// <summary>
    /// Bubbles currently placed: raised in GetBubble, lowered by ReturnBubble, and reset to 0 in
    /// InitBubble.
    /// </summary>
    public int m_currentBubbleCount { get; private set; }

    /// <summary>
    /// During the super shield the cap reads as the base maximum. The stored value is untouched and
    /// applies again when the shield ends.
    /// </summary>
    public int m_maxBubbleCount
    {
        get
        {
            if (m_isSuperShield)
            {
                return m_base_bubbleCount_max;
            }
            return _maxBubbleCount;
        }
        set
        {
            _maxBubbleCount = value;
        }
    }
    /// <summary>
    /// Bubble power has the same super-shield override.
    /// </summary>
    public int m_bubblePower
    {
        get
        {
            if (m_isSuperShield)
            {
                return m_base_waterPower_max;
            }
            return _bubblePower;
        }
        set
        {
            _bubblePower = value;
        }
    }
    /// <summary>
    /// Riding any vehicle turns off bubble pushing without changing the stored flag.
    /// </summary>
    public bool m_isCanPushBubble
    {
        get
        {
            if (m_currentVehicle != Vehicle.NONE)
            {
                return false; ;
            }
            return _isCanPushBubble;
        }
        set
        {
            _isCanPushBubble = value;
        }
    }

    public bool m_isCanThrowBubble
    {
        get
        {
            if (m_currentVehicle != Vehicle.NONE)
            {
                return false; ;
            }
            return _isCanThrowBubble;
        }
        set
        {
            _isCanThrowBubble = value;
        }
    }

    /// <summary>
    /// Unity trigger entry. The tag picks the kind of thing touched and its layer picks the role. A
    /// move-layer contact is recorded as passable, an action-layer contact fires the other object's
    /// action, and items are taken.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (MGameManager.Instance == null)
        {
            return;
        }
        int gameObjectLayer = other.gameObject.layer;

        int tagHashCode = other.tag.GetHashCode();
        if (tagHashCode == MSettings.Bubble)
        {
            // Recording the bubble lets the player leave a bubble that appeared under them.
            if (gameObjectLayer == MSettings.Layer_Move)
            {
                AddCanMoveBubble(other);
            }
        }
        else if (tagHashCode == MSettings.Item)
        {
            // No item is taken here in real PVP games or while a UFO or broken UFO is ridden.
            if (MGameManager.Instance.isReal && MGameManager.Instance.isPVP)
            {
                return;
            }
            if(m_currentVehicle == Vehicle.UFO || m_currentVehicle == Vehicle.BROKEN_UFO)
            {
                return;
            }
            other.GetComponentInParent<MItem>().OnTake(this);
        }
        else if (tagHashCode == MSettings.Block)
        {
            if (gameObjectLayer == MSettings.Layer_Action)
            {
                other.GetComponentInParent<MBlock>().OnEnterAction(this);
            }else if(gameObjectLayer == MSettings.Layer_Move)
            {
                AddCanMoveBlock(other);
            }
        }
        else if (tagHashCode == MSettings.Object)
        {
            if (gameObjectLayer == MSettings.Layer_Action)
            {
                other.GetComponentInParent<MObject>().OnEnterAction(this);
            }
            else if (gameObjectLayer == MSettings.Layer_Move)
            {
                AddCanMoveObject(other);
            }
        }
        else if (tagHashCode == MSettings.Monster)
        {
            // Monster contacts: the action layer fires its action, the monster layer tells it a
            // player entered, and the move layer records it as passable.
            MUnit monster = other.GetComponentInParent<MUnit>();
            if (gameObjectLayer == MSettings.Layer_Action)
            {
                monster.OnEnterAction(this);
            }
            else if (gameObjectLayer == MSettings.Layer_Monster)
            {
                monster.OnEnterPlayer(this);
            }
            else if (gameObjectLayer == MSettings.Layer_Move)
            {
                AddCanMoveMonster(other);
            }
        }
        else if (tagHashCode == MSettings.Player)
        {
            // The other player is told that this one entered; that player's OnEnterPlayer then
            // applies the balloon-lock check.
            if (MGameManager.Instance.isReal && MGameManager.Instance.isPVP)
            {
                return;
            }
            MPlayer player = other.GetComponentInParent<MPlayer>();
            if (gameObjectLayer == MSettings.Layer_Character)
            {
                player.OnEnterPlayer(this);
            }
        }
    }

    /// <summary>
    /// Trigger exit mirrors the action-layer events. The passable lists are not touched here; the
    /// distance checks in the IsCanMove methods prune them later.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (MGameManager.Instance == null)
        {
            return;
        }
        int gameObjectLayer = other.gameObject.layer;

        int tagHashCode = other.tag.GetHashCode();
        if (tagHashCode == MSettings.Item)
        {
            if (MGameManager.Instance.isReal && MGameManager.Instance.isPVP)
            {
                return;
            }
            if (m_currentVehicle == Vehicle.UFO || m_currentVehicle == Vehicle.BROKEN_UFO)
            {
                return;
            }
            other.GetComponentInParent<MItem>().OnTake(this);
        }
        else if (tagHashCode == MSettings.Block)
        {
            if (gameObjectLayer == MSettings.Layer_Action)
            {
                other.GetComponentInParent<MBlock>().OnExitAction(this);
            }
        }
        else if (tagHashCode == MSettings.Object)
        {
            if (gameObjectLayer == MSettings.Layer_Action)
            {
                other.GetComponentInParent<MObject>().OnExitAction(this);
            }
        }
        else if (tagHashCode == MSettings.Monster)
        {
            if (gameObjectLayer == MSettings.Layer_Action)
            {
                other.GetComponentInParent<MUnit>().OnExitAction(this);
            }
        }
    }

    /// <summary>
    /// Re-tests the move collider's area for monsters and passes the first hit to OnTriggerEnter2D,
    /// since Unity raises no new enter event for a contact that began earlier. OnEndAvoidEffect,
    /// OnEndDamageEffect and OnEndShield call it.
    /// </summary>
    public void OnMonsterCheck()
    {
        Vector2 position = m_moveCollider.transform.position;
        Vector2 offset = position - m_moveCollider.offset;
        Vector2 start = offset - (m_moveCollider.size * 0.5f);
        Vector2 end = offset + (m_moveCollider.size * 0.5f);
        Collider2D[] result = MMapManager.Instance.GetCollider(start, end, MSettings.Shift_Layer_Monster);
        if (result.Length > 0)
        {
            OnTriggerEnter2D(result[0]);
        }
    }

    /// <summary>
    /// Colliders the player overlaps and may pass through. Triggers, bubble placement and bubble
    /// spaces fill them, and the IsCanMove checks prune them.
    /// </summary>
    private List<Collider2D> m_canMoveBubbles = new List<Collider2D>();
    private List<Collider2D> m_canMoveBlock = new List<Collider2D>();
    private List<Collider2D> m_canMoveObject = new List<Collider2D>();
    private List<Collider2D> m_canMoveMonster = new List<Collider2D>();

    /// <summary>
    /// Called on a balloon-locked player when another player touches it; if the toucher can attack,
    /// the game manager is told.
    /// </summary>
    public override void OnEnterPlayer(MPlayer player)
    {
        if (m_currentState == State.Balloon_lock && player.IsCanAttackState())
        {
            MGameManager.Instance.SendBalloonLockEnterPlayer(this, player);
        }
    }

    /// <summary>
    /// Entering a bubble's space makes that bubble passable, and OnExitSpace removes it again.
    /// </summary>
    public override void OnEnterSpace(MSpace space, Point2D point)
    {
        if (space is MBubble)
        {
            AddCanMoveBubble(((MBubble)space).m_moveCollider);
        }
    }

    public override void OnExitSpace(MSpace space, Point2D point)
    {
        if (space is MBubble)
        {
            RemoveCanMoveBubble(((MBubble)space).m_moveCollider);
        }
    }

    /// <summary>
    /// The add and remove helpers keep each list free of duplicates.
    /// </summary>
    void AddCanMoveBubble(Collider2D col)
    {
        if (!m_canMoveBubbles.Contains(col))
        {
            m_canMoveBubbles.Add(col);
        }
    }

    void RemoveCanMoveBubble(Collider2D col)
    {
        if (m_canMoveBubbles.Contains(col))
        {
            m_canMoveBubbles.Remove(col);
        }
    }

    void AddCanMoveBlock(Collider2D col)
    {
        if (!m_canMoveBlock.Contains(col))
        {
            m_canMoveBlock.Add(col);
        }
    }

    void RemoveCanMoveBlock(Collider2D col)
    {
        if (m_canMoveBlock.Contains(col))
        {
            m_canMoveBlock.Remove(col);
        }
    }

    void AddCanMoveObject(Collider2D col)
    {
        if (!m_canMoveObject.Contains(col))
        {
            m_canMoveObject.Add(col);
        }
    }

    void RemoveCanMoveObject(Collider2D col)
    {
        if (m_canMoveObject.Contains(col))
        {
            m_canMoveObject.Remove(col);
        }
    }

    void AddCanMoveMonster(Collider2D col)
    {
        if (!m_canMoveMonster.Contains(col))
        {
            m_canMoveMonster.Add(col);
        }
    }

    void RemoveCanMoveMonster(Collider2D col)
    {
        if (m_canMoveMonster.Contains(col))
        {
            m_canMoveMonster.Remove(col);
        }
    }

    [HideInInspector]
    public int m_UID { get; set; }

    /// <summary>
    /// Speed level used on foot; pickups raise it up to m_base_moveSpeed_max.
    /// </summary>
    public int m_normalSpeedLevel { get; set; }

    /// <summary>
    /// Maps a level to units per second through m_speedTable.
    /// </summary>
    public float GetRealSpeed(int speedLevel)
    {
        return m_speedTable[speedLevel];
    }

    /// <summary>
    /// Effective speed. Blue devil forces level 1 (1.5), and a ridden vehicle uses its configured
    /// level. On foot, the super shield uses the maximum level, and otherwise the normal level
    /// applies.
    /// </summary>
    public override float m_moveSpeed
    {
        get
        {
            if (m_isBlueDevil)
            {
                return GetRealSpeed(1);
            }

            switch (m_currentVehicle)
            {
                case Vehicle.NONE:
                    if (m_isSuperShield)
                    {
                        return GetRealSpeed(m_base_moveSpeed_max);
                    }
                    return GetRealSpeed(m_normalSpeedLevel);
                case Vehicle.TUTTLE:
                    return GetRealSpeed(MSettings.Speed_Tuttle);
                case Vehicle.UFO:
                    return GetRealSpeed(MSettings.Speed_UFO);
                case Vehicle.OWL:
                    return GetRealSpeed(MSettings.Speed_OWL);
                case Vehicle.SUPER_TUTTLE:
                    return GetRealSpeed(MSettings.Speed_SuperTuttle);
                case Vehicle.BROKEN_UFO:
                    return GetRealSpeed(MSettings.Speed_BrokenUFO);
                default:
                    return GetRealSpeed(m_normalSpeedLevel);
            }
        }
    }

    /// <summary>
    /// Collider filter passed to the map queries: 256 while riding a UFO or broken UFO, 0
    /// otherwise.
    /// </summary>
    public override int m_canMoveCollider
    {
        get
        {
            switch (m_currentVehicle)
            {
                case Vehicle.UFO:
                case Vehicle.BROKEN_UFO:
                    return 256;
                default:
                    return 0;
            }
        }
    }

    private Transform m_moveColliderTransform
    {
        get
        {
            if (_moveColliderTransform == null)
            {
                _moveColliderTransform = m_moveCollider.transform;
            }
            return _moveColliderTransform;
        }
    }

    public Galnetix.ItemMaster m_headItem { get; private set; }
    public Galnetix.ItemMaster m_bodyItem { get; private set; }
    public Galnetix.ItemMaster m_bubbleItem { get; private set; }

    public int m_characterLevel { get; private set; }
    public int m_chracterExp { get; private set; }

    /// <summary>
    /// The setter notifies buff-state listeners; Init writes the backing field directly, so no
    /// notification is sent there.
    /// </summary>
    public bool m_isGhost { get { return _isGhost; } protected set { _isGhost = value; OnCallChangeBuffStateDelegate(); } }
    bool _isGhost;
    /// <summary>
    /// Remaining ghost seconds, refilled to 8 by OnTakeGhost.
    /// </summary>
    public float m_ghostTime;

    private float m_ownerGhostAlpha = 0.5f;
    private float m_nonOwnerGhostAlpha = 0.05f;

    /// <summary>
    /// 0.05 when MGameManager.IsEnemy reports this player, 0.5 otherwise.
    /// </summary>
    public float m_ghostAlpha
    {
        get
        {
            if (MGameManager.Instance.IsEnemy(this))
            {
                return m_nonOwnerGhostAlpha;
            }
            return m_ownerGhostAlpha;
        }
    }

    public bool m_isGhostBubble { get { return _isGhostBubble; } protected set { _isGhostBubble = value; OnCallChangeBuffStateDelegate(); } }
    bool _isGhostBubble;
    public float m_ghostBubbleTime { get; set; }

    public bool m_isAvoidEffect { get { return _isAvoidEffect; } protected set { _isAvoidEffect = value; OnCallChangeBuffStateDelegate(); } }
    bool _isAvoidEffect;
    public float m_avoidEffectDelay { get; set; }

    public Slot m_slot;

    /// <summary>
    /// Resets the character for display outside a game. It marks the character not alive, plays a
    /// stand motion, detaches the transform and resets it, stops the AI and clears every per-game
    /// list.
    /// </summary>
    public override void UIClear()
    {
        base.UIClear();
        SetAlive(false);
        UIPlayAnimation(MCharacterAnimation.BodyMotion.Stand, () => { });
        m_transform.SetParent(null, false);
        m_transform.localPosition = Vector3.zero;
        m_transform.localScale = Vector3.one;
        m_transform.localRotation = Quaternion.identity;

        SetAuto(false);
        m_boneAni_character.Clear();
        m_canMoveBubbles.Clear();
        m_canMoveBlock.Clear();
        m_canMoveObject.Clear();
        m_canMoveMonster.Clear();
        m_showBuffEffectList.Clear();
        m_bubbles.Clear();
        m_timerBubbleList.Clear();

        SetColor(Color.white);
    }

    /// <summary>
    /// Logs a warning and does nothing while the object is inactive.
    /// </summary>
    public void UIPlayAnimation(MCharacterAnimation.BodyMotion motion, UnityAction onCompleteDelegate)
    {
        if (!m_gameObject.activeInHierarchy)
        {
            Debug.LogWarning("꺼져있는데 왜 모션을 플레이 시켜요!!");
            return;
        }
        m_boneAni_character.PlayAniamtion(motion, onCompleteDelegate);
    }
    public void UIChangeColor(MCharacterAnimation.CharacterColor color)
    {
        m_boneAni_character.ChangeMaterial(color);
    }

    /// <summary>
    /// Prepares the character for a game. Live values are rebuilt from the base stats, then level
    /// bonuses, shield, bubble pool, state and item slot are set up in that order. InitBubble needs
    /// m_bubbleItem from SetBubbleSkin and a base maximum of at least one bubble.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_playerAI.Init();

        m_isSuperShield = false;
        m_isCanControll = true;
        m_isCanRandomStandAni = true;

        // The cap starts at 0 and InitBubble raises it to the base count.
        m_maxBubbleCount = 0;
        m_bubblePower = 1;
        m_isCanThrowBubble = false;
        m_standMotionDelayTime = 2.0f;

        m_isCanPushBubble = false;
        m_isCanThrowBubble = false;
        _isGhost = false;
        m_ghostTime = 0.0f;
        _isGhostBubble = false;
        m_ghostBubbleTime = 0.0f;
        m_avoidEffectDelay = 0.0f;
        _isAvoidEffect = false;
        m_isEnemy = false;

        m_lastMoveDirection = PririRix.MDirection.Direction.None;

        m_attack.m_damage = m_base_damage;
        m_bubblePower = Mathf.Min(m_base_waterPower, m_base_waterPower_max);
        // The base speed is truncated to a whole level.
        m_normalSpeedLevel = (int)m_base_moveSpeed;
        m_attack.m_criticalDamage += m_base_criticalDamage;
        m_attack.m_critical = m_base_critical;

        m_boneAni_character.Clear();
        m_canMoveBubbles.Clear();
        m_canMoveBlock.Clear();
        m_canMoveObject.Clear();
        m_canMoveMonster.Clear();
        m_showBuffEffectList.Clear();
        m_bubbles.Clear();
        m_timerBubbleList.Clear();

        // Level bonuses are added on top of the freshly set damage and HP.
        AddLevelState();
        m_shield.Init(this);
        InitBubble();
        InitState();
        InitSlot();
        // The Init state enables the move trigger.
        SetState(State.Init);
        // Has no effect unless random stand motions were switched off earlier.
        SetOtherStandMotion(true);


    }

    void ShowState()
    {
        Debug.Log("m_attack.m_damage : " + m_attack.m_damage);
        Debug.Log("m_attack.m_critical : " + m_attack.m_critical);
        Debug.Log("m_attack.m_criticalDamage : " + m_attack.m_criticalDamage);
        Debug.Log("m_maxBubbleCount : " + m_maxBubbleCount);
        Debug.Log("m_hpMax : " + m_hpMax);
        Debug.Log("m_hp : " + m_hp);
        Debug.Log("m_normalSpeedLevel : " + m_normalSpeedLevel);
        Debug.Log("m_moveSpeed : " + m_moveSpeed);
        Debug.Log("m_base_moveSpeed_max : " + m_base_moveSpeed_max);
        Debug.Log("m_bubblePower : " + m_bubblePower);
        Debug.Log("m_base_waterPower_max : " + m_base_waterPower_max);
    }

    /// <summary>
    /// Pre-game setup: the character becomes visible, stands and starts the idle-motion timer.
    /// </summary>
    public override void OnGameInit()
    {
        AddVisibleLevel(1);
        UIPlayAnimation(MCharacterAnimation.BodyMotion.Stand, null);
        StartStandMotion();
    }

    /// <summary>
    /// Spawn plays the start animation, and OnFinishStart then enables control through
    /// OnChangeCanMoveState.
    /// </summary>
    public override void OnGameStart()
    {
        SetState(State.Spawn);

        ShowBuffEffect();
    }

    private bool m_isCanRandomStandAni = true;

    /// <summary>
    /// Idle variation: after 4 s in the loop, a random motion plays and the coroutine ends. The
    /// loop runs while random stand motions are allowed and the state is Stand, or while the state
    /// is Init.
    /// </summary>
    IEnumerator ChangeStandMotion()
    {
        m_standMotionDelayTime = 4.0f;
        while (m_isCanRandomStandAni && m_currentState == State.Stand || m_currentState == State.Init)
        {
            m_standMotionDelayTime -= Time.deltaTime;
            if (m_standMotionDelayTime < 0.0f)
            {
                {
                    MCharacterAnimation.BodyMotion motion = MCharacterAnimation.BodyMotion.Stand;
                    // Values 0 to 3 each pick a motion; any other value keeps the plain stand.
                    int ran = MSettings.Random(0, 4);
                    switch (ran)
                    {
                        case 0:
                            motion = MCharacterAnimation.BodyMotion.Stand_sleep;
                            break;
                        case 1:
                            motion = MCharacterAnimation.BodyMotion.Stand_smile;
                            break;
                        case 2:
                            motion = MCharacterAnimation.BodyMotion.Stand_look;
                            break;
                        case 3:
                            motion = MCharacterAnimation.BodyMotion.Stand;
                            break;
                    }
                    // When the motion ends, OnFinishStand replays the stand animation, which
                    // starts another idle timer.
                    PlayAnimation(motion, OnFinishStand);
                }
                yield break;
            }
            yield return null;
        }
    }

    private bool m_isUseOtherStandMotion = true;

    /// <summary>
    /// Changing the setting also stops any idle motion by replaying the stand.
    /// </summary>
    public void SetOtherStandMotion(bool value)
    {
        if (m_isUseOtherStandMotion == value)
        {
            return;
        }
        m_isUseOtherStandMotion = value;
        StopStandMotion();
    }

    void StartStandMotion()
    {
        if (!m_isUseOtherStandMotion)
        {
            return;
        }
        StartCoroutine(ChangeStandMotion());
    }

    /// <summary>
    /// Replaying the stand animation replaces a random idle motion; nothing happens outside Stand.
    /// </summary>
    public void StopStandMotion()
    {
        if (m_currentState == State.Stand)
        {
            PlayStandAnimation();
        }
    }

    private void OnFinishStand()
    {
        if (m_currentState != State.Stand)
        {
            return;
        }
        PlayStandAnimation();
    }

    /// <summary>
    /// Copies character growth data into the base stats that Init reads later.
    /// </summary>
    public void SetStruct(CharacterPuzzleGrowthMaster info)
    {
        m_id = info.character_id;
        m_base_hp = info.hp;
        m_base_moveSpeed = info.min_speed;
        m_base_moveSpeed_max = info.max_speed;
        m_base_bubbleCount = info.min_bubble;
        m_base_bubbleCount_max = info.max_bubble;
        m_base_waterPower = info.min_water;
        m_base_waterPower_max = info.max_water;
        m_base_damage = info.atk;
        m_base_critical = info.critical;
        m_base_abilityID = info.ability1;
        m_base_abilityPower = info.ability1_power;
    }

    public void SetCharacterData(int level, int exp)
    {
        m_characterLevel = level;
        m_chracterExp = exp;
    }

    /// <summary>
    /// Adds the bonus for the current level to base HP, max HP, HP and damage. RemoveLevelState
    /// subtracts the same amounts, so a level-up swaps one level's bonus for the next.
    /// </summary>
    void AddLevelState()
    {

        int addHp = 0;
        int addAttack = 0;

        ManagerStage.m_Instance.GetCharacterLevelState(m_id, m_characterLevel, ref addHp, ref addAttack);

        m_base_hp += addHp;
        _hpMax += addHp;
        m_hp += addHp;

        m_attack.m_damage += addAttack;
    }

    void RemoveLevelState()
    {
        int addHp = 0;
        int addAttack = 0;

        ManagerStage.m_Instance.GetCharacterLevelState(m_id, m_characterLevel, ref addHp, ref addAttack);

        m_base_hp -= addHp;
        _hpMax -= addHp;
        m_hp -= addHp;

        m_attack.m_damage -= addAttack;
    }

    /// <summary>
    /// Adds experience and applies as many level-ups as it covers. Example: if level 1 needs 100,
    /// then 90 plus a gain of 30 gives 120, one level-up, and 20 left over.
    /// </summary>
    public void AddExp(int exp)
    {
        MGameManager.Instance.AddExp(exp);
        m_chracterExp += exp;

        bool isLevelUp = false;
        while (ManagerStage.m_Instance.CheckLevelUp(m_characterLevel, m_chracterExp))
        {
            isLevelUp = true;
            // The old level's bonus is removed before the level changes so that it is not counted
            // twice.
            RemoveLevelState();

            m_chracterExp -= ManagerStage.m_Instance.GetNeedLevelUpExp(m_characterLevel);
            m_characterLevel++;
            AddLevelState();
        }

        if (isLevelUp)
        {
            LevelUp();
        }
    }

    /// <summary>
    /// Plays the level-up sound and the shared level effect, then heals by the full max HP. Without
    /// an effect object the function returns before healing.
    /// </summary>
    public void LevelUp()
    {
        SoundManager.Instance.PlaySound("ef_043");
        GameObject gameObject = MGameManager.Instance.m_levelEffect;
        if (gameObject == null)
        {
            return;
        }
        gameObject.transform.SetParent(m_transform);
        gameObject.transform.localPosition = new Vector3(0.5f, 0.75f, 0.0f);
        gameObject.GetComponent<Animator>().enabled = true;
        gameObject.GetComponent<Animator>().Play(0, 0, 0.0f);

        OnHeal(m_hpMax);
    }

    /// <summary>
    /// Adds a part's HP and attack and, when it has skills, each skill value to the matching base
    /// stat. Critical skills are percentages, scaled by 0.01.
    /// </summary>
    void AddPartStatus(ReactivePbItem item)
    {
        m_base_hp += ReactivePbItemController.GetHp(item);
        m_base_damage += ReactivePbItemController.GetAttack(item);
        if (item.skills != null && item.skills.Count > 0)
        {
            m_base_hp += ReactivePbItemController.GetSkillValue(item, SkillType.HP);
            m_base_damage += ReactivePbItemController.GetSkillValue(item, SkillType.ATTACK);
            m_base_bubbleCount += ReactivePbItemController.GetSkillValue(item, SkillType.BUBBLE);
            m_base_waterPower += ReactivePbItemController.GetSkillValue(item, SkillType.POWER);
            m_base_moveSpeed += ReactivePbItemController.GetSkillValue(item, SkillType.SPEED);
            m_base_bubbleCount_max += ReactivePbItemController.GetSkillValue(item, SkillType.MAX_BUBBLE);
            m_base_waterPower_max += ReactivePbItemController.GetSkillValue(item, SkillType.MAX_POWER);
            m_base_critical += ReactivePbItemController.GetSkillValue(item, SkillType.CRITICAL_PROBABILITY) * 0.01f;
            m_base_criticalDamage += ReactivePbItemController.GetSkillValue(item, SkillType.CIRITICAL_DAMAGE) * 0.01f;
        }
    }
    void AddPartStatus(ItemMaster item)
    {
        m_base_hp += item.hp;
        m_base_damage += item.atk;
        m_base_bubbleCount += item.bubble;
        m_base_waterPower += item.water;
        m_base_moveSpeed += item.speed;
    }

    void AddPartStatus(StructParts item)
    {
        m_base_hp += item.GetHp();
        m_base_damage += item.GetAttack();
        if (item.m_skills != null && item.m_skills.Length > 0)
        {
            m_base_hp += item.GetSkillValue(SkillType.HP);
            m_base_damage += item.GetSkillValue(SkillType.ATTACK);
            m_base_bubbleCount += item.GetSkillValue(SkillType.BUBBLE);
            m_base_waterPower += item.GetSkillValue(SkillType.POWER);
            m_base_moveSpeed += item.GetSkillValue(SkillType.SPEED);
            m_base_bubbleCount_max += item.GetSkillValue(SkillType.MAX_BUBBLE);
            m_base_waterPower_max += item.GetSkillValue(SkillType.MAX_POWER);
            m_base_critical += item.GetSkillValue(SkillType.CRITICAL_PROBABILITY) * 0.01f;
            m_base_criticalDamage += item.GetSkillValue(SkillType.CIRITICAL_DAMAGE) * 0.01f;
        }
    }

    /// <summary>
    /// Sets the bubble skin. Ids 0 and 60000 are treated alike: a local item with id and prefab
    /// 60000 is used and no stats are added. Any other id is looked up and its stats are added.
    /// </summary>
    public void SetBubbleSkin(StructParts bubble)
    {
        int bubbleItemID = bubble.m_item_id;

        if (bubbleItemID == 0 || bubbleItemID == 60000)
        {
            bubbleItemID = 60000;
            ItemMaster item = new ItemMaster();
            item.id = 60000;
            item.prefab_id = 60000;
            m_bubbleItem = item;
        }
        else
        {
            m_bubbleItem = Singleton<ModelManager>.Instance.ItemsMaster[bubbleItemID];
            AddPartStatus(bubble);
        }
    }

	public void SetSlotIndex(byte slotIndex)
	{
		m_slotIndex = slotIndex;
	}

	public void SetTeamIndex(int teamIndex)
	{
		m_teamIndex = teamIndex;
	}

    /// <summary>
    /// Spawns the move effect named by the part's item id from Resources and binds it to this
    /// player; id 0 spawns nothing.
    /// </summary>
    public void SetShaShaShak(StructParts sasasak)
    {
        if (sasasak.m_item_id == 0)
        {
            return;
        }
        GameObject target = (GameObject)Instantiate(Resources.Load(string.Format("MPrefab/MoveEffect/{0}/{0}", sasasak.m_item_id)), Vector2.zero, Quaternion.identity);
        target.name = "" + sasasak.m_item_id;
        target.GetComponent<MoveEffect>().Init(this);
    }

    /// <summary>
    /// Waits for the body to load, then adds its stats when an item is set.
    /// </summary>
    public IEnumerator SetPartsBody(StructParts body)
    {
        yield return StartCoroutine(SetPartsBody(body.m_item_id));
        if (body.m_item_id != 0)
        {
            AddPartStatus(body);
        }

    }

    /// <summary>
    /// Loads and attaches a body by item id, and id 0 removes the body. A new prefab is loaded only
    /// when its prefab id differs from the current one. It comes from the download master when one
    /// exists, and from Resources otherwise.
    /// </summary>
    public IEnumerator SetPartsBody(int id)
    {
        if (id == 0)
        {
            m_bodyItem = null;
            SetPartBody(null);
            yield break;
        }

        ItemMaster item = Singleton<ModelManager>.Instance.ItemsMaster[id];
        if (m_bodyItem == null || item.prefab_id != m_bodyItem.prefab_id)
        {
            m_bodyItem = item;
            string path = string.Format("MPrefab/Parts/Body/{0}", m_bodyItem.prefab_id);

            UnityEngine.Object prefab = null;
            if (iDownloadMaster.Instance != null)
            {
                yield return StartCoroutine(iDownloadMaster.Instance.LoadAssets((UnityEngine.Object value) => { prefab = value; }, path, string.Format("{0}", m_bodyItem.prefab_id)));
            }
            else
            {
                prefab = Resources.Load(path);
            }

            if (prefab == null)
            {
                Debug.LogError(">>>>>>>>>>>>>>>>>>>>>> Error! path:" + path);
                yield break;
            }

            Transform bodyParts = ((GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity)).transform;
            SetPartBody(bodyParts);
        }
    }

    /// <summary>
    /// Parents the part under the visual object at the origin and passes it to the animation; null
    /// clears the part.
    /// </summary>
    void SetPartBody(Transform body)
    {
        MParts bodyParts = null;
        if (body != null)
        {
            body.parent = m_visualObject.transform;
            body.localPosition = Vector3.zero;
            body.localScale = new Vector3(1f, 1f, 1f);
            bodyParts = body.GetComponent<MParts>();
        }
        m_boneAni_character.SetPartBody(bodyParts);
    }

    /// <summary>
    /// Head counterpart of the body loader: waits for loading, then adds the stats.
    /// </summary>
    public IEnumerator SetPartHead(StructParts head)
    {
        yield return StartCoroutine(SetPartHead(head.m_item_id));
        if (head.m_item_id != 0)
        {
            AddPartStatus(head);
        }
    }


    /// <summary>
    /// Head counterpart of the id-based body loader, with the same reload and source rules.
    /// </summary>
    public IEnumerator SetPartHead(int id)
    {
        if (id == 0)
        {
            m_headItem = null;
            SetPartHead((Transform)null);

            yield break;
        }

        ItemMaster item = Singleton<ModelManager>.Instance.ItemsMaster[id];
        if (m_headItem == null || item.prefab_id != m_headItem.prefab_id)
        {
            m_headItem = item;

            string path = string.Format("MPrefab/Parts/Head/{0}", m_headItem.prefab_id);

            UnityEngine.Object prefab = null;
            if (iDownloadMaster.Instance != null)
            {
                yield return StartCoroutine(iDownloadMaster.Instance.LoadAssets((UnityEngine.Object value) => { prefab = value; }, path, string.Format("{0}", m_headItem.prefab_id)));
            }
            else
            {
                prefab = Resources.Load(path);
            }

            if (prefab == null)
            {
                Debug.LogError(">>>>>>>>>>>>>>>>>>>>>> Error! path:" + path);
                yield break;
            }

            Transform headParts = ((GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity)).transform;
            SetPartHead(headParts);
        }
    }

    void SetPartHead(Transform head)
    {
        MParts headParts = null;
        if (head != null)
        {
            head.parent = m_visualObject.transform;
            head.localPosition = Vector3.zero;
            head.localScale = new Vector3(1f, 1f, 1f);
            headParts = head.GetComponent<MParts>();
        }
        m_boneAni_character.SetPartHead(headParts);
    }

    /// <summary>
    /// Creates one pooled bubble per allowed maximum and raises the placeable cap to the base
    /// count. Example: base 2 and max 5 make five pooled bubbles and a cap of 2.
    /// </summary>
    private void InitBubble()
    {
        // The base count is clamped to the maximum first.
        m_base_bubbleCount = Mathf.Min(m_base_bubbleCount, m_base_bubbleCount_max);
        for (int i = 0; i < m_base_bubbleCount_max; i++)
        {
            LoadBubblePrefab();
        }

        for (int i = 0; i < m_base_bubbleCount; i++)
        {
            OnTakeBubble();
        }

        m_currentBubbleCount = 0;
        // The water pool is loaded for the first pooled bubble's water type, so the pool must not
        // be empty.
        ObjectManager.Instance.LoadWaterPool(m_bubbles[0].m_waterType);
    }

    private void InitState()
    {
        m_currentState = State.Spawn;
        m_currentVehicle = Vehicle.NONE;
    }

    private void InitSlot()
    {
        m_slot = new Slot();
        StartCoroutine(CheckCoolTime());
    }

    /// <summary>
    /// Ticks slot cooldowns every frame, only while the game is in Play, for as long as the object
    /// runs coroutines.
    /// </summary>
    IEnumerator CheckCoolTime()
    {
        while (true)
        {
            if (MGameManager.Instance.m_gameState != MGameManager.GameState.Play)
            {
                yield return null;
            }
            else
            {
                m_slot.CoolTimeCheck(Time.deltaTime);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Runs only for living players during Play or BossClear, and the base update runs before
    /// movement.
    /// </summary>
    public override void LateUpdate()
    {
        if (!m_alive)
        {
            return;
        }
        if (MGameManager.Instance.m_gameState != MGameManager.GameState.Play && MGameManager.Instance.m_gameState != MGameManager.GameState.BossClear)
        {
            return;
        }

        base.LateUpdate();
        ControllerUpdate();
    }

    protected override void SetVisible(bool value)
    {
        m_boneAni_character.SetVisible(value);
        m_shield.SetVisible(value);
        OnChangeVisibleDelegate(value);
    }

    /// <summary>
    /// A ghost overrides the alpha of any colour applied.
    /// </summary>
    public override void SetColor(Color color)
    {
        if (m_isGhost)
        {
            color.a = m_ghostAlpha;
        }
        m_boneAni_character.SetMeshColor(color);
    }

    /// <summary>
    /// Balloon lock is refused during avoid time and in each of the listed states.
    /// </summary>
    public bool IsCanBalloonLockState()
    {
        if (m_avoidEffectDelay > 0.0f)
        {
            return false;
        }

        switch (m_currentState)
        {
            case State.None:
            case State.Init:
            case State.Spawn:
            case State.Revival:
            case State.Dead:
            case State.Balloon_lock:
            case State.Balloon_escape:
            case State.GetIn:
            case State.GetOut:
            case State.Change:
            case State.Damage:
            case State.Win:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Water contact. It is ignored when balloon lock is not allowed or the shield is up, and a
    /// rider loses the vehicle instead of being locked. The state is requested through the game
    /// manager, not set here.
    /// </summary>
    public override void OnEnterWater()
    {
        if (!IsCanBalloonLockState())
        {
            return;
        }
        // shield상태 체크
        if (m_shield.IsAliveShield())
        {
            return;
        }

        if (m_currentVehicle == Vehicle.NONE)
        {
            MGameManager.Instance.SendPlayerState(this, State.Balloon_lock);
        }
        else
        {
            MGameManager.Instance.SendPlayerState(this, State.GetOut);
        }
    }

    /// <summary>
    /// When the same motion is already playing, nothing happens and the new callback is not used.
    /// </summary>
    public void PlayAnimation(MCharacterAnimation.BodyMotion motion, UnityAction onCompleteDelegate)
    {
        if (m_boneAni_character.m_currentMotion == motion)
        {
            return;
        }
        m_boneAni_character.PlayAniamtion(motion, onCompleteDelegate);
    }

    /// <summary>
    /// Sets the state and starts its animation or effect. A dead player accepts only Init and
    /// Revival. The previous state is stored in m_beforeState first, which ResetAccelateTime and
    /// the Win and Lose cases read.
    /// </summary>
    public override void SetState(State state)
    {
        if (state != State.Init && m_currentState == State.Dead && state != State.Revival)
        {
            return;
        }

        m_beforeState = m_currentState;
        m_currentState = state;

        switch (state)
        {
            case State.Init:
                SetActiveTrigger(true);
                break;
            case State.Spawn:
                // In PVP, only the owner sees the spawn effect.
                if (MGameManager.Instance.isPVP && MGameManager.Instance.IsOwner(this))
                {
                    GameObject revivalEffect = Instantiate(ObjectManager.Instance.GetResource("MPrefab/Effect/ef_revival"), Vector3.zero, Quaternion.identity);
                    revivalEffect.transform.position = m_transform.position + new Vector3(0.5f, 0.0f, 0.0f);
                    revivalEffect.SetActive(true);
                }

                PlayAnimation(MCharacterAnimation.BodyMotion.Start, OnFinishStart);
                break;
            case State.Revival:
                SoundManager.Instance.PlaySound("cha_ef_005");

                GameObject revival_effect = Instantiate(ObjectManager.Instance.GetResource("MPrefab/Effect/ef_revival"), Vector3.zero, Quaternion.identity);
                revival_effect.transform.position = m_transform.position + new Vector3(0.5f, 0.0f, 0.0f);
                revival_effect.SetActive(true);
                PlayAnimation(MCharacterAnimation.BodyMotion.Revival, OnFinishRevival);
                break;
            case State.Stand:
                PlayStandAnimation();
                break;
            case State.Move:
                ResetAccelateTime();
                PlayMoveAnimation();
                break;
            case State.Jump:
                break;
            // Damage is momentary: it shakes the camera, starts the damage effect and returns to
            // the previous state. m_beforeState then reads Damage, so a return to Move is treated
            // as a fresh start by ResetAccelateTime.
            case State.Damage:
                MFollowCam.Instance.CameraShake(0.2f, 0.2f, false);
                OnDamageEffect(2.0f);
                SetState(m_beforeState);
                break;
            case State.Dead:
                PlayAnimationDead(OnFinishDead);
                break;
            case State.Balloon_lock:
                SoundManager.Instance.PlaySound("cha_ef_003");
                PlayAnimation(MCharacterAnimation.BodyMotion.Balloon_lock, OnFinishBalloonLock);
                break;
            case State.Balloon_escape:
                PlayAnimationBalloonEscape(OnFinishBalloonEscape);
                break;
            case State.GetOut:
                PlayGetOutAnimation();
                break;
            case State.GetIn:
                PlayGetInAnimation();
                break;
            // Win: a rider dismounts first, and a balloon-locked player escapes first; the win
            // motion plays after that.
            case State.Win:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    m_currentVehicle = Vehicle.NONE;
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_out, PlayWindAnimation);
                }
                else
                {
                    if (m_beforeState == State.Balloon_lock)
                    {
                        PlayAnimationBalloonEscape(PlayWindAnimation);
                    }
                    else
                    {
                        PlayWindAnimation();
                    }
                }
                break;
            case State.Lose:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    m_currentVehicle = Vehicle.NONE;
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_out, PlayLoseAnimation);
                }
                else
                {
                    if (m_beforeState == State.Balloon_lock)
                    {
                        PlayAnimationBalloonEscape(PlayLoseAnimation);
                    }
                    else
                    {
                        PlayLoseAnimation();
                    }
                }
                break;
        }
        // For Damage this runs twice, both times after the return to the previous state.
        ChangeStateDelegate();
    }

    /// <summary>
    /// Monster contacts are re-checked once the damage effect ends.
    /// </summary>
    public override IEnumerator DamageEffect()
    {
        yield return StartCoroutine(base.DamageEffect());
        OnEndDamageEffect();
    }

    /// <summary>
    /// Turning in place also resets the state to Stand.
    /// </summary>
    public override void Direction(PririRix.MDirection.Direction direction)
    {
        base.Direction(direction);
        SetState(State.Stand);
    }

    /// <summary>
    /// Plays the stand motion for the facing, using the vehicle version while riding; on foot the
    /// idle timer restarts.
    /// </summary>
    public override void PlayStandAnimation()
    {
        switch (m_currentDirection)
        {
            case PririRix.MDirection.Direction.Right:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_stand_r, null);
                }
                else
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.Stand_right, null);
                }
                break;
            case PririRix.MDirection.Direction.Down:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_stand_f, null);
                }
                else
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.Stand_front, null);
                }
                break;
            case PririRix.MDirection.Direction.Left:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_stand_l, null);
                }
                else
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.Stand_left, null);
                }
                break;
            case PririRix.MDirection.Direction.Up:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_stand_b, null);
                }
                else
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.Stand_back, null);
                }
                break;
            default:
                Debug.Log("뭐야 나대리!!");
                break;
        }

        if (m_currentVehicle == Vehicle.NONE)
        {
            StartStandMotion();
        }

    }

    public override void PlayMoveAnimation()
    {
        switch (m_currentDirection)
        {
            case PririRix.MDirection.Direction.Right:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_move_r, null);
                }
                else
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.Move_right, null);
                }
                break;
            case PririRix.MDirection.Direction.Down:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_move_f, null);
                }
                else
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.Move_front, null);
                }
                break;
            case PririRix.MDirection.Direction.Left:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_move_l, null);
                }
                else
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.Move_left, null);
                }
                break;
            case PririRix.MDirection.Direction.Up:
                if (m_currentVehicle != Vehicle.NONE)
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.V_move_b, null);
                }
                else
                {
                    PlayAnimation(MCharacterAnimation.BodyMotion.Move_back, null);
                }
                break;
            default:
                Debug.Log("뭐야 나대리!!");
                break;
        }

    }

    void PlayWindAnimation()
    {
        PlayAnimation(MCharacterAnimation.BodyMotion.Win, null);
    }

    void PlayLoseAnimation()
    {
        PlayAnimation(MCharacterAnimation.BodyMotion.Stand, null);
    }

    /// <summary>
    /// After spawning, revival, escape and dismounting, the avoid effect starts and the state
    /// follows the current direction.
    /// </summary>
    void OnFinishStart()
    {
        m_boneAni_character.OnAvoidEffect();
        OnChangeCanMoveState();
    }

    public override void OnFinishRevival()
    {
        m_boneAni_character.OnAvoidEffect();
        SetActiveTrigger(true);
        OnChangeCanMoveState();
    }

    /// <summary>
    /// Outside real PVP, the lock ends in death when its animation finishes.
    /// </summary>
    public override void OnFinishBalloonLock()
    {
        if (MGameManager.Instance.isReal && MGameManager.Instance.isPVP)
        {
            return;
        }
        SetState(State.Dead);
    }

    public override void OnFinishBalloonEscape()
    {
        m_boneAni_character.OnAvoidEffect();
        OnChangeCanMoveState();
    }

    /// <summary>
    /// The trigger is moved out of play rather than disabled, and true puts it back at the cell
    /// centre.
    /// </summary>
    public void SetActiveTrigger(bool value)
    {
        if (value)
        {
            m_moveColliderTransform.localPosition = new Vector3(0.5f, 0.5f, 0.0f);
        }
        else
        {
            m_moveColliderTransform.localPosition = new Vector3(-100.0f, -100.0f, 0.0f);
        }
    }

    /// <summary>
    /// Removes the player: the trigger goes off, death handling runs (and may revive), and the
    /// object is deactivated.
    /// </summary>
    public void RemoveMap()
    {
        SetActiveTrigger(false);
        OnFinishDead();
        m_gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns off the trigger, zeroes HP and plays the death motion, which ends in OnFinishDead.
    /// </summary>
    public void PlayAnimationDead(UnityAction onCompleteDelegate)
    {
        SetActiveTrigger(false);
        m_hp = 0;
        SoundManager.Instance.PlaySound("cha_ef_007");
        PlayAnimation(MCharacterAnimation.BodyMotion.Dead, OnFinishDead);
    }

    public void PlayAnimationBalloonEscape(UnityAction onCompleteDelegate)
    {
        SoundManager.Instance.PlaySound("cha_ef_004");
        PlayAnimation(MCharacterAnimation.BodyMotion.Balloon_escape, onCompleteDelegate);
    }

    public override void PlayGetInAnimation()
    {
        PlayAnimation(MCharacterAnimation.BodyMotion.V_in, OnFinishGetIn);
    }

    /// <summary>
    /// The vehicle is cleared before the animation, so speed and passability change at once.
    /// </summary>
    public override void PlayGetOutAnimation()
    {
        m_currentVehicle = Vehicle.NONE;
        PlayAnimation(MCharacterAnimation.BodyMotion.V_out, OnFinishGetOut);
    }

    void OnFinishGetIn()
    {
        OnChangeCanMoveState();
    }

    void OnFinishGetOut()
    {
        m_boneAni_character.OnAvoidEffect();
        OnChangeCanMoveState();
    }

    /// <summary>
    /// Death handling tries revival in order: ticket, coin, control build. Only when none applies
    /// is the player marked not alive and the game and script managers told.
    /// </summary>
    public override void OnFinishDead()
    {
        if (OnUseReviverTicket())
        {
            Revival();
            return;
        }
        if (OnUseReviverCoin())
        {
            Revival();
            return;
        }
        if (MGameManager.Instance.isControlBuild)
        {
            Revival();
            return;
        }
        SetAlive(false);
        MGameManager.Instance.SendPlayerDie(this);
        MScriptManager.Instance.ScriptDieComplete(this);
    }

    /// <summary>
    /// Consumes a revival coin if the slot holds one; this never happens during the fail popup.
    /// </summary>
    public bool OnUseReviverCoin()
    {
        if (MGameManager.Instance.m_gameState == MGameManager.GameState.FailPopup)
        {
            return false;
        }

        if (m_slot.IsHaveBuffItem(MItem.Item.BuffReviverCoin))
        {
            m_slot.RemoveBuffItem(MItem.Item.BuffReviverCoin);
            MGameManager.Instance.SaveCountUseCashItem(MItem.Item.BuffReviverCoin);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Consumes a revival ticket. The use is sent to the server and the slot item is removed
    /// without waiting for the reply.
    /// </summary>
    public bool OnUseReviverTicket()
    {
        if (MGameManager.Instance.m_gameState == MGameManager.GameState.FailPopup)
        {
            return false;
        }

        if (m_slot.IsHaveBuffItem(MItem.Item.ReviverTicket))
        {
            MonoSingleton<NetworkManager>.Instance.GameItemUse(new CSGameItemUse() { item_id = (int)MItem.Item.ReviverTicket }, (ack) =>
            {
				// This result code quits the application; other results and exceptions are
				// ignored.
				if (ack.result == -5004)
				{
					Application.Quit();
				}
            }, (exception) =>
            {
            }, true);

            m_slot.RemoveBuffItem(MItem.Item.ReviverTicket);
            MGameManager.Instance.SaveCountUseCashItem(MItem.Item.ReviverTicket);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Restores life, trigger and full HP. Setting m_currentState before SetState makes
    /// m_beforeState read Revival rather than Dead.
    /// </summary>
    public void Revival()
    {
        SetAlive(true);
        SetActiveTrigger(true);
        m_hp = m_hpMax;
        m_currentState = State.Revival;
        SetState(State.Revival);
    }

    /// <summary>
    /// Damage handling. A balloon-locked player dies from any hit. Otherwise hits are ignored
    /// outside damageable states, with a live shield, or during avoid time, and a rider loses the
    /// vehicle instead of HP.
    /// </summary>
    public override void OnDamage(MAttack damage)
    {
        if (m_currentState == State.Balloon_lock)
        {
            SetState(State.Dead);
            return;
        }

        if (!IsCanDamageState())
        {
            return;
        }

        if (m_shield.IsAliveShield())
        {
            return;
        }

        if (m_avoidEffectDelay > 0.0f)
        {
            return;
        }

        SoundManager.Instance.PlaySound("cha_ef_002");
        if (m_currentVehicle != Vehicle.NONE)
        {
            SetState(State.GetOut);
        }
        else
        {
            DecreaseHP(damage);
            if (m_hp <= 0)
            {
                SetState(State.Dead);
            }
            else
            {
                SetState(State.Damage);
            }
        }

    }

    public void OnEndAvoidEffect()
    {
        OnMonsterCheck();
    }

    public void OnEndDamageEffect()
    {
        OnMonsterCheck();
    }

    public void OnEndShield()
    {
        OnMonsterCheck();
    }

    /// <summary>
    /// Grants experience from a space only outside the base tutorial and PVP, during Play, and
    /// while control is enabled.
    /// </summary>
    public void TakeExp(MSpace space)
    {
        int exp = space.GetExp();
        if (UITutorial.Instance != null && UITutorial.Instance.m_tutorialMode == UITutorial.TutorialMode.BaseTutorial)
        {
            return;
        }
        if (MGameManager.Instance.isPVP)
        {
            return;
        }
        if (MGameManager.Instance.m_gameState != MGameManager.GameState.Play)
        {
            return;
        }
        if (!m_isCanControll)
        {
            return;
        }
        MExp mExp = GameUIManager.Instance.GetMExp();
        mExp.Init(space, exp);
        AddExp(exp);
    }

    /// <summary>
    /// Test settings: speed level, slide and push windows as 1 minus the given ranges (slip 0.9
    /// gives 0.1), and both bubble abilities.
    /// </summary>
    public void SetTempData(int speed, float slipRange, float pushRange, bool ability)
    {
        m_normalSpeedLevel = speed;
        m_moveAssistSize = 1.0f - slipRange;
        m_pushBlockCheckSize = 1.0f - pushRange;
        m_isCanPushBubble = ability;
        m_isCanThrowBubble = ability;
    }

    /// <summary>
    /// Replays a recorded motion. The position is set, stand and move motions become direction
    /// requests, and balloon motions become states.
    /// </summary>
    public void SetMotion(MCharacterAnimation.BodyMotion motion, Vector3 localPosition)
    {
        m_transform.localPosition = localPosition;
        switch (motion)
        {
            case MCharacterAnimation.BodyMotion.Stand:
            case MCharacterAnimation.BodyMotion.Stand_front:
            case MCharacterAnimation.BodyMotion.Stand_left:
            case MCharacterAnimation.BodyMotion.Stand_right:
            case MCharacterAnimation.BodyMotion.Stand_back:
                OnChangeDirection(PririRix.MDirection.Direction.None);
                break;
            case MCharacterAnimation.BodyMotion.Move_front:
            case MCharacterAnimation.BodyMotion.V_move_f:
                OnChangeDirection(PririRix.MDirection.Direction.Down);
                break;
            case MCharacterAnimation.BodyMotion.Move_left:
            case MCharacterAnimation.BodyMotion.V_move_l:
                OnChangeDirection(PririRix.MDirection.Direction.Left);
                break;
            case MCharacterAnimation.BodyMotion.Move_right:
            case MCharacterAnimation.BodyMotion.V_move_r:
                OnChangeDirection(PririRix.MDirection.Direction.Right);
                break;
            case MCharacterAnimation.BodyMotion.Move_back:
            case MCharacterAnimation.BodyMotion.V_move_b:
                OnChangeDirection(PririRix.MDirection.Direction.Up);
                break;
            case MCharacterAnimation.BodyMotion.Balloon_lock:
                SetState(State.Balloon_lock);
                break;
            case MCharacterAnimation.BodyMotion.Balloon_escape:
                SetState(State.Balloon_escape);
                break;
            default:
                Debug.Log("SetMotion motion : " + motion + " , localPosition : " + localPosition);
                break;
        }
    }

    #region 아이템과 상호작용

    private void ShowBuffEffect()
    {
        StartCoroutine(ShowBuffEffectCoroutine());
    }

    /// <summary>
    /// Shows the start-buff effects one per second.
    /// </summary>
    IEnumerator ShowBuffEffectCoroutine()
    {
        for (int i = 0; i < m_showBuffEffectList.Count; i++)
        {
            ShowTakeItemEffect(m_showBuffEffectList[i]);
            yield return new WaitForSeconds(1.0f);
        }
    }
    /// <summary>
    /// A start buff is recorded for the display at game start and then applied.
    /// </summary>
    public void OnUseGameStartBuffItem(MItem.Item item)
    {
        m_showBuffEffectList.Add(item);
        switch (item)
        {
            case MItem.Item.BuffSuperSanSam:
                OnTakeSuperSanSamBuff();
                break;
            case MItem.Item.BuffStrength:
                OnTakeBuffStrength();
                break;
            case MItem.Item.BuffLucci: // no use
                OnTakeBuffLucci();
                break;
            case MItem.Item.BuffAttack:
                OnTakeBuffAttack();
                break;
            case MItem.Item.BuffHP:
                OnTakeBuffHP();
                break;
            case MItem.Item.BuffSuperHongSam:
                OnTakeBuffSuperHongSam();
                break;
            case MItem.Item.BuffBubble:
                OnTakeBuffBubble();
                break;
            case MItem.Item.BuffPower:
                OnTakeBuffPower();
                break;
            case MItem.Item.BuffSpeed:
                OnTakeBuffSpeed();
                break;
            default:
                Debug.LogError("버프아이템이 아닙니다. : " + item);
                break;
        }
    }

    /// <summary>
    /// Applies a picked-up item. After showing and recording the pickup, the item is stored in a
    /// slot, stored as a passive, or applied at once.
    /// </summary>
    public void OnTakeItem(MItem.Item item)
    {
        ShowTakeItemEffect(item);
        MGameManager.Instance.SaveCountTakeItem(item);
        switch (item)
        {
            case MItem.Item.Needle:
                SetSlotItem(item);
                break;
            case MItem.Item.Shield:
                SetSlotItem(item);
                break;
            // GAIN POWER
            case MItem.Item.HealthPotion:
                SetSlotItem(item);
                break;

            // BIG BOMB
            case MItem.Item.BigBomb:
                break;

            // XRAY
            case MItem.Item.XRay:
                SetSlotItem(item);
                break;

            // TIMER BOMB
            case MItem.Item.Timer:
                SetSlotItem(item);
                break;

            // SPRING
            case MItem.Item.Spring:
                SetSlotItem(item);
                break;

            // TUTTLE CAN
            case MItem.Item.Tuttle_Can:
                // Outside PVP, the can is used at once when a turtle is already ridden.
                if (MGameManager.Instance.isPVP)
                {
                    SetPassiveItem(item);
                }
                else
                {
                    SetPassiveItem(item);
                    if (IsUseTuttleCan())
                    {
                        OnUseTuttleCan();
                    }
                }
                break;

            // BROKEN UFO
            case MItem.Item.UFO_Spanner:
                if (MGameManager.Instance.isPVP)
                {
                    SetPassiveItem(item);
                }
                else
                {
                    SetPassiveItem(item);
                    if (IsUseUFOSpanner())
                    {
                        OnUseUFOSpanner();
                    }
                }
                break;

            case MItem.Item.Bubble:
                OnTakeBubble();
                break;

            case MItem.Item.PowerPotion:
                OnTakePowerPotion();
                break;

            // ULTRA BUBBLE
            case MItem.Item.UltraBubble:
                OnTakeUltraBubble();
                break;

            case MItem.Item.RedShoes:
                OnTakeRedShoes();
                break;

            // NEW VEHICLE ITEM
            case MItem.Item.Tuttle:
                // Outside PVP, a stored turtle can upgrades the new turtle right away.
                OnTakeVehicle(Vehicle.TUTTLE);
                if (!MGameManager.Instance.isPVP)
                {
                    if (IsUseTuttleCan())
                    {
                        OnUseTuttleCan();
                    }
                }
                break;
            case MItem.Item.SuperTuttle:
                OnTakeVehicle(Vehicle.SUPER_TUTTLE);
                break;
            case MItem.Item.OWL:
                OnTakeVehicle(Vehicle.OWL);
                break;
            case MItem.Item.UFO:
                OnTakeVehicle(Vehicle.UFO);
                break;
            case MItem.Item.BrokenUFO:
                OnTakeVehicle(Vehicle.BROKEN_UFO);
                if (!MGameManager.Instance.isPVP)
                {
                    if (IsUseUFOSpanner())
                    {
                        OnUseUFOSpanner();
                    }
                }
                break;

            // SHOES
            case MItem.Item.BlueShoes:
                OnTakeBlueShoes();
                break;
            case MItem.Item.Glove:
                OnTakeGrove();
                break;

            // DEVIL
            case MItem.Item.RedDevil:
                OnTakeRedDevil();
                break;
            case MItem.Item.BlueDevil:
                OnTakeBlueDevil();
                if (!MGameManager.Instance.isPVP)
                {
                    // Outside PVP, a stored potion cancels blue devil; if blue devil is still
                    // running afterwards, the super shield is ended.
                    OnUseBlueDevilPotion();
                    if (m_blueDevilTime > 0.0f)
                    {
                        OnAnitiSuperMan();
                    }
                }
                break;

            case MItem.Item.BlueDevilPotion:
                if (MGameManager.Instance.isPVP)
                {
                    SetPassiveItem(item);
                }
                else
                {
                    SetPassiveItem(item);
                    if (IsUseBlueDevilPotion())
                    {
                        OnUseBlueDevilPotion();
                    }
                }
                break;

            case MItem.Item.SuperMan:
                OnTakeSuperMan();

                if (!MGameManager.Instance.isPVP)
                {
                    // Outside PVP, super man ends an active blue devil.
                    if (m_isBlueDevil)
                    {
                        OnAnitiBlueDevil();
                    }
                }
                break;

            // NEW ITEM
            case MItem.Item.GhostBubble:
                OnTakeGhostBubble();
                break;

            case MItem.Item.Ghost:
                OnTakeGhost();
                break;

            case MItem.Item.SleepPotion:
                OnTakeSleepPotion();
                break;

            case MItem.Item.LegIron:
                OnTakeLegIron();
                break;

            // TREASURE
            case MItem.Item.Treasure3027:
                OnTakeTreasure(3027);
                break;
            case MItem.Item.Treasure3028:
                OnTakeTreasure(3028);
                break;
            case MItem.Item.Treasure3038:
                OnTakeTreasure(3038);
                break;

            // LUCCI
            case MItem.Item.LucciBronze:
                OnTakeLucci(10);
                break;
            case MItem.Item.LucciSilver:
                OnTakeLucci(20);
                break;
            case MItem.Item.LucciGold:
                OnTakeLucci(50);
                break;
            case MItem.Item.LucciPocketBronze:
                OnTakeLucci(100);
                break;
            case MItem.Item.LucciPocketSilver:
                OnTakeLucci(200);
                break;
            case MItem.Item.LucciPocketGold:
                OnTakeLucci(500);
                break;
            // QUEST ITEM
            case MItem.Item.Quest_CloverMode:
                OnTakeClover();
                break;
        }
    }

    /// <summary>
    /// Super san sam and super hong sam each add one power, one bubble slot and one speed level.
    /// </summary>
    public void OnTakeSuperSanSamBuff()
    {
        OnTakePowerPotion();
        OnTakeBubble();
        OnTakeRedShoes();
    }
    public void OnTakeBuffSuperHongSam()
    {
        OnTakePowerPotion();
        OnTakeBubble();
        OnTakeRedShoes();
    }
    public void OnTakeBuffBubble()
    {
        OnTakeBubble();
    }
    public void OnTakeBuffPower()
    {
        OnTakePowerPotion();
    }
    public void OnTakeBuffSpeed()
    {
        OnTakeRedShoes();
    }

    public void OnTakeBuffStrength()
    {
        OnTakeBuffAttack();
        OnTakeBuffHP();
    }

    public void OnTakeBuffLucci()
    {
    }

    /// <summary>
    /// Each attack buff adds 0.5 to the damage gauge.
    /// </summary>
    public void OnTakeBuffAttack()
    {
        m_attack.m_damageBuffGage += 0.5f;
    }

    /// <summary>
    /// Adds 0.5 to the HP gauge and refills HP.
    /// </summary>
    public void OnTakeBuffHP()
    {
        m_hpBuffGage += 0.5f;
        m_hp = m_hpMax;
    }

    public void OnTakeLucciBuff()
    {
    }

    /// <summary>
    /// Adds one power level up to the base maximum, writing the backing field so the super-shield
    /// override does not interfere.
    /// </summary>
    public void OnTakePowerPotion()
    {
        if (_bubblePower >= m_base_waterPower_max)
        {
            _bubblePower = m_base_waterPower_max;
            return;
        }
        _bubblePower++;
    }

    /// <summary>
    /// Adds one bubble slot up to the base maximum.
    /// </summary>
    public void OnTakeBubble()
    {
        if (_maxBubbleCount >= m_base_bubbleCount_max)
        {
            _maxBubbleCount = m_base_bubbleCount_max;
            return;
        }
        _maxBubbleCount++;
    }

    /// <summary>
    /// Creates a pooled bubble from the skin prefab, with ReturnBubble as its return callback.
    /// </summary>
    void LoadBubblePrefab()
    {
        m_bubbles.Add(ObjectManager.Instance.GetBubble(m_bubbleItem.prefab_id).MakeBubble(ReturnBubble));
    }

    /// <summary>
    /// Adds one speed level up to the maximum.
    /// </summary>
    public void OnTakeRedShoes()
    {
        if (m_normalSpeedLevel >= m_base_moveSpeed_max)
        {
            m_normalSpeedLevel = m_base_moveSpeed_max;
            return;
        }
        m_normalSpeedLevel++;
    }
    public void OnTakeBlueShoes()
    {
        m_isCanPushBubble = true;

    }
    public void OnTakeGrove()
    {
        m_isCanThrowBubble = true;
    }
    /// <summary>
    /// Red devil jumps straight to maximum speed and enables bubble pushing.
    /// </summary>
    public void OnTakeRedDevil()
    {
        m_normalSpeedLevel = m_base_moveSpeed_max;

        OnTakeBlueShoes();
    }
    public void OnTakeBlueDevil()
    {
        SoundManager.Instance.PlaySound("item_004");
        OnBlueDevil(3.0f);
    }

    /// <summary>
    /// Consumes a stored potion and ends blue devil.
    /// </summary>
    public void OnUseBlueDevilPotion()
    {
        if (GetPassiveItem(MItem.Item.BlueDevilPotion))
        {
            OnAnitiBlueDevil();
        }
    }
    public void OnAnitiSuperMan()
    {
        m_superShieldTime = 0.0f;
    }

    public void OnAnitiBlueDevil()
    {
        m_blueDevilTime = 0.0f;
    }

    public bool IsUseBlueDevilPotion()
    {
        if (m_isBlueDevil)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Refills ghost-bubble time to 5 s. A coroutine starts only when none is active, so repeated
    /// pickups extend the effect.
    /// </summary>
    public void OnTakeGhostBubble()
    {
        m_ghostBubbleTime = 5.0f;

        if(!m_isGhostBubble)
        {
            StartCoroutine(GhostBubble());
        }
    }

    IEnumerator GhostBubble()
    {
        m_isGhostBubble = true;
        while(m_ghostBubbleTime > 0.0f)
        {
            m_ghostBubbleTime -= Time.deltaTime;
            yield return null;
        }
        m_isGhostBubble = false;
    }

    /// <summary>
    /// Refills ghost time to 8 s, starting the coroutine only when not already a ghost.
    /// </summary>
    public void OnTakeGhost()
    {
        m_ghostTime = 8.0f;

        if (!m_isGhost)
        {
            StartCoroutine(Ghost());
        }
    }

    /// <summary>
    /// Ghost lasts until the timer runs out or the player is balloon-locked or dead. The colour is
    /// reapplied at the start and end so the alpha updates.
    /// </summary>
    IEnumerator Ghost()
    {
        m_isGhost = true;
        SetColor(Color.white);
        while (m_ghostTime > 0.0f )
        {
            if (m_currentState == State.Balloon_lock || m_currentState == State.Dead)
            {
                break;
            }

            m_ghostTime -= Time.deltaTime;
            yield return null;
        }
        m_isGhost = false;
        SetColor(Color.white);
    }

    /// <summary>
    /// Puts every monster to sleep for 2 s.
    /// </summary>
    public void OnTakeSleepPotion()
    {
        List<MMonster> monsterList = new List<MMonster>();
        if (!MUnitManager.Instance.GetMonsters(ref monsterList))
        {
            return;
        }
        for (int i = 0; i < monsterList.Count; i++)
        {
            monsterList[i].OnSleep(2.0f);
        }
    }

    /// <summary>
    /// Slows every monster with blue devil for 8 s.
    /// </summary>
    public void OnTakeLegIron()
    {
        SoundManager.Instance.PlaySound("item_016");
        List<MMonster> monsterList = new List<MMonster>();
        if (!MUnitManager.Instance.GetMonsters(ref monsterList))
        {
            return;
        }
        for (int i = 0; i < monsterList.Count; i++)
        {
            monsterList[i].OnBlueDevil(8.0f);
        }
    }

    /// <summary>
    /// Refills the super shield to 8 s, with only one coroutine running at a time.
    /// </summary>
    void OnTakeSuperMan()
    {
        SoundManager.Instance.PlaySound("item_008");
        m_superShieldTime = 8.0f;

        if (!m_isSuperShield)
        {
            StartCoroutine(SuperShield());
        }
    }

    IEnumerator SuperShield()
    {
        m_isSuperShield = true;
        while (m_superShieldTime > 0.0f)
        {
            m_superShieldTime -= Time.deltaTime;
            // Alternates blue and magenta every 0.1 s of game time.
            if (Time.time % 0.2f < 0.1f)
            {
                SetColor(Color.blue);
            }
            else
            {
               SetColor(Color.magenta);
            }
            yield return null;
        }
        SoundManager.Instance.PlaySound("item_009");
        SetColor(Color.white);
        m_isSuperShield = false;
    }

    public void OnTakeClover()
    {
        if (MCloverMode.Instance == null)
        {
            return;
        }

        MCloverMode.Instance.AddCount(this, 1);
    }

    public void OnTakeLucci(int value)
    {
        SoundManager.Instance.PlaySound("item_010");
        MGameManager.Instance.m_takeLucci += value;
    }

    public void OnTakeTreasure(short treasureID)
    {
        MGameManager.Instance.m_takeTreasure_id = treasureID;
    }

    /// <summary>
    /// Raises power straight to the maximum.
    /// </summary>
    public void OnTakeUltraBubble()
    {
        while (_bubblePower < m_base_waterPower_max)
        {
            OnTakePowerPotion();
        }
    }

    /// <summary>
    /// Mounting works only on foot.
    /// </summary>
    public void OnTakeVehicle(Vehicle vehicle)
    {
        if (m_currentVehicle != Vehicle.NONE)
        {
            return;
        }
        m_currentVehicle = vehicle;
        m_boneAni_character.SetVehicle(vehicle);
        SetState(State.GetIn);
    }

    /// <summary>
    /// Changing vehicle needs a current vehicle; ChangeVehicle then spins the character.
    /// </summary>
    public void OnChangeVehicle(Vehicle vehicle)
    {
        if (m_currentVehicle == Vehicle.NONE)
        {
            return;
        }
        SetState(State.ChangeVehicle);

        StartCoroutine(ChangeVehicle(vehicle));
    }

    /// <summary>
    /// Spins through eight directions 0.05 s apart, about 0.4 s in total, and swaps the vehicle at
    /// step 4 so the change shows halfway.
    /// </summary>
    IEnumerator ChangeVehicle(Vehicle vehicle)
    {
        for (int i = 0; i < 8; i++)
        {

            if (i == 4)
            {
                m_currentVehicle = vehicle;
                m_boneAni_character.SetVehicle(vehicle);
            }
            m_currentDirection = PririRix.MDirection.nextDirection(m_currentDirection);
            // The motion name is built from text, so renaming the vehicle stand motions breaks
            // this parse.
            MCharacterAnimation.BodyMotion motion = (MCharacterAnimation.BodyMotion)Enum.Parse(typeof(MCharacterAnimation.BodyMotion), string.Format("V_stand_{0}", PririRix.MDirection.GetVehicleMotionName(m_currentDirection)), true);
            PlayAnimation(motion, null);
            yield return new WaitForSeconds(0.05f);
        }
        // Finishes like mounting, in Stand or Move.
        OnFinishGetIn();
    }


    /// <summary>
    /// The needle works only while balloon-locked.
    /// </summary>
    public bool IsUseNeedle()
    {
        if (m_currentState != State.Balloon_lock)
        {
            return false;
        }
        return true;
    }

    public void OnUseNeedle()
    {
        SetState(State.Balloon_escape);
    }

    /// <summary>
    /// A shield needs a movable state and a shield ready for use.
    /// </summary>
    public bool IsUseShield()
    {
        if (!IsCanMoveState())
        {
            return false;
        }
        if (!m_shield.IsCanUseShield())
        {
            return false;
        }
        return true;
    }

    public void OnUseShield()
    {
        SoundManager.Instance.PlaySound("item_012");
        m_shield.OnShield();
    }

    /// <summary>
    /// A potion needs a buff-capable state and HP below the maximum.
    /// </summary>
    public bool IsUseHealthPotion()
    {
        if (!IsCanBuffState())
        {
            return false;
        }
        if (m_hp >= m_hpMax)
        {
            return false;
        }

	    return true;
    }

    public void OnUseHealthPotion()
    {
        SoundManager.Instance.PlaySound("item_011");
        // Heals half of max HP, truncated: 101 heals 50.
        int healHP = (int)(m_hpMax * 0.5f);
        OnHeal(healHP);
    }

    public bool IsUsePartsBomb()
    {
        if (!IsCanBuffState())
        {
            return false;
        }

        return true;
    }

    public void OnUsePartsBomb()
    {
	    m_boneAni_character.OnUseBigBomb();
    }
    public bool IsUseXray()
    {
        return true;
    }

    public void OnUseXray()
    {
        MBlockManager.Instance.BroadcastMessage("OnXray");
    }

    /// <summary>
    /// A timer bubble needs the same conditions as a normal placement.
    /// </summary>
    public bool IsUseTimer()
    {
        if (!IsCanMakeBubble(m_position))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Places a timer bubble on the current cell and adds it to the burst list.
    /// </summary>
    public void OnUseTimer()
    {
        MBubble bubble = GetBubble();
        bubble.SetPosition(m_position);
        bubble.SetAttack(m_attack);
        bubble.SetPower(m_bubblePower);
        bubble.SetTimerItem(true);
        bubble.Init();
        bubble.SetAlpha(1.0f);
        m_timerBubbleList.Add(bubble);
    }

    /// <summary>
    /// A spring needs the character on foot and movable, exactly grid-aligned on the facing axis,
    /// with the cell two ahead inside the world and empty.
    /// </summary>
    public bool IsUseSpring()
    {
        if (m_currentVehicle != Vehicle.NONE)
        {
            return false;
        }
        if (!IsCanMoveState())
        {
            return false;
        }

        switch(m_currentDirection)
        {
            case PririRix.MDirection.Direction.Down:
            case PririRix.MDirection.Direction.Up:
                if (m_transform.position.y != m_position.Y)
                {
                    return false;
                }
                break;
            case PririRix.MDirection.Direction.Right:
            case PririRix.MDirection.Direction.Left:
                if (m_transform.position.x != m_position.X)
                {
                    return false;
                }
                break;
        }

        // Two units in the facing direction.
        Vector2 direction = PririRix.MDirection.GetVector(m_currentDirection) * 2.0f;
        Point2D nextPosition = m_position + new Point2D((Vector3)direction);
        if (!MMapManager.Instance.IsInWorld(nextPosition))
        {
            return false;
        }

        // check next position
        Vector2 start = m_transform.position;
        Vector2 end = start + Vector2.one;

        // 라인에 걸리지 않도록.. .
        Vector2 addPosition = Vector2.zero;
        float adjustValue = 0.05f;
        // The box is shrunk by 0.05 on all sides and shifted two cells ahead.
        addPosition = new Vector2(adjustValue, adjustValue);
        start += addPosition;
        end -= addPosition;

        Collider2D[] overlapList = Physics2D.OverlapAreaAll(start + direction, end + direction, MSettings.Shift_Layer_Move);
        string oName = string.Empty;
        foreach (Collider2D overlap in overlapList)
        {
            oName += " " + overlap.tag;
        }
        if (overlapList.Length == 0)
        {
            return true;
        }
        Debug.Log("도착자리에 뭐있어서 안되!! " + oName);
        return false;
    }

    /// <summary>
    /// Jumps two cells in the facing direction with a 0.3 s tween. The Jump state blocks input
    /// until the jump animation ends and calls OnChangeCanMoveState.
    /// </summary>
    public void OnUseSpring()
    {
        Vector2 direction = PririRix.MDirection.GetVector(m_currentDirection) * 2.0f;
        Vector2 start = m_transform.position;
        Vector2 end = start + Vector2.one;
        Vector2 endPos = start + direction;

        // 라인에 걸리지 않도록.. .
        Vector2 addPosition = Vector2.zero;
        float adjustValue = 0.05f;
        addPosition = new Vector2(adjustValue, adjustValue);
        start += addPosition;
        end -= addPosition;

        MCharacterAnimation.BodyMotion motion = MCharacterAnimation.BodyMotion.Stand;
        switch (m_currentDirection)
        {
            case PririRix.MDirection.Direction.Down:
                motion = MCharacterAnimation.BodyMotion.Jump_front;
                break;
            case PririRix.MDirection.Direction.Up:
                motion = MCharacterAnimation.BodyMotion.Jump_back;
                break;
            case PririRix.MDirection.Direction.Right:
                motion = MCharacterAnimation.BodyMotion.Jump_right;
                break;
            case PririRix.MDirection.Direction.Left:
                motion = MCharacterAnimation.BodyMotion.Jump_left;
                break;
        }
        SoundManager.Instance.PlaySound("item_001");
        PlayAnimation(motion, OnChangeCanMoveState);
        m_tween = Go.to(m_transform, 0.3f, new GoTweenConfig().position((Vector3)endPos, false).setEaseType(GoEaseType.CubicInOut).onComplete(OnCompleteJump));
        SetState(State.Jump);
    }

    /// <summary>
    /// Updates the draw depth after landing.
    /// </summary>
    void OnCompleteJump(AbstractGoTween o = null)
    {
        SetDepth();
    }
    #endregion

    /// <summary>
    /// The turtle can is usable only while riding a turtle.
    /// </summary>
    public bool IsUseTuttleCan()
    {
        if (m_currentVehicle != Vehicle.TUTTLE)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Consumes a stored can and upgrades to the super turtle.
    /// </summary>
    public void OnUseTuttleCan()
    {
        if (GetPassiveItem(MItem.Item.Tuttle_Can))
        {
            SoundManager.Instance.PlaySound("item_006");
            OnChangeVehicle(Vehicle.SUPER_TUTTLE);
        }
    }

    /// <summary>
    /// The spanner is usable only while riding a broken UFO.
    /// </summary>
    public bool IsUseUFOSpanner()
    {
        if (m_currentVehicle != Vehicle.BROKEN_UFO)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Consumes a stored spanner and repairs the ride into a UFO.
    /// </summary>
    public void OnUseUFOSpanner()
    {
        if (GetPassiveItem(MItem.Item.UFO_Spanner))
        {
            SoundManager.Instance.PlaySound("item_007");
            OnChangeVehicle(Vehicle.UFO);
        }
    }

    /// <summary>
    /// Script-driven move to a cell; completion tells the script manager.
    /// </summary>
    public override void Move(Point2D point)
    {
        DefaultTargetMove(point, OnCompleteScriptMove);
    }

    /// <summary>
    /// Stops movement, then sets control and controller visibility.
    /// </summary>
    public void SetControl(bool value, bool isVisible = true)
    {
        OnChangeDirection(PririRix.MDirection.Direction.None);
        m_isCanControll = value;
        GameUIManager.Instance.SetVisibleController(isVisible);
        StopStandMotion();
    }

    void OnCompleteScriptMove()
    {
        MScriptManager.Instance.ScriptSpaceMoveComplete(this);
    }

    public void SetStandAni(bool value)
    {
        m_isCanRandomStandAni = value;
        StopStandMotion();
    }

    private void SetSlotItem(MItem.Item item)
    {
        m_slot.AddItemActive(MItem.GetSlotIndex(item), item, false, 1);
    }

    private void SetPassiveItem(MItem.Item item)
    {
        m_slot.AddItemBuff(item);
    }

    /// <summary>
    /// Checks for a passive item and consumes it if present.
    /// </summary>
    private bool GetPassiveItem(MItem.Item item)
    {
        bool isUse = m_slot.IsHaveBuffItem(item);
        if (isUse)
        {
            m_slot.RemoveBuffItem(item);
        }
        return isUse;
    }

    /// <summary>
    /// Usability rule per slot item; any item without a rule is always usable.
    /// </summary>
    public bool IsUseSlotItem(MItem.Item item)
    {
        StopStandMotion();
        switch (item)
        {
            case MItem.Item.Needle:
                return IsUseNeedle();
            case MItem.Item.Shield:
                return IsUseShield();
            case MItem.Item.HealthPotion:
                return IsUseHealthPotion();
            case MItem.Item.XRay:
                return IsUseXray();
            case MItem.Item.Timer:
                return IsUseTimer();
            case MItem.Item.Spring:
                return IsUseSpring();

            case MItem.Item.Tuttle_Can:
                return IsUseTuttleCan();
            case MItem.Item.UFO_Spanner:
                return IsUseUFOSpanner();
            case MItem.Item.BlueDevilPotion:
                return IsUseBlueDevilPotion();
            default:
                return true;
        }
    }

    /// <summary>
    /// Outside PVP the item must be usable first, while in PVP it is applied directly. X-ray runs
    /// only for the owner.
    /// </summary>
    public void OnUseSlotItem(MItem.Item item)
    {
        if (!MGameManager.Instance.isPVP)
        {
            if (!IsUseSlotItem(item))
            {
                return;
            }
        }
        MGameManager.Instance.SaveCountUseItem(item);
        MTalkManager.Instance.ShowTakeItemSpeech(this, (int)item, MSpeech.SpeechType.ItemUse, 1, 1.5f);
        switch (item)
        {
            case MItem.Item.Needle:
                OnUseNeedle();
                break;
            case MItem.Item.Shield:
                OnUseShield();
                break;
            case MItem.Item.HealthPotion:
                OnUseHealthPotion();
                break;
            case MItem.Item.XRay:
                if (MGameManager.Instance.IsOwner(this))
                {
                    OnUseXray();
                }
                break;
            case MItem.Item.Timer:
                OnUseTimer();
                break;
            case MItem.Item.Spring:
                OnUseSpring();
                break;
            case MItem.Item.Tuttle_Can:
                OnUseTuttleCan();
                break;
            case MItem.Item.UFO_Spanner:
                OnUseUFOSpanner();
                break;
            case MItem.Item.BlueDevilPotion:
                OnUseBlueDevilPotion();
                break;
        }
    }


    public void ShowTakeItemEffect(MItem.Item item)
    {
        MTalkManager.Instance.ShowTakeItemSpeech(this, (int)item, MSpeech.SpeechType.ItemTake, 1, 1.5f);
    }

    /// <summary>
    /// Idle-motion timer, reset by Init and ChangeStandMotion.
    /// </summary>
    private float m_standMotionDelayTime = 2.0f;

    /// <summary>
    /// Actions of the bubble button, as returned by GetBubbleButtonAction.
    /// </summary>
    public enum BubbleButtonAction : int
    {
        None = 0,
        BurstTimerBubble = 1,
        ThrowBubble = 2,
        MakeBubble = 3,
    }

    /// <summary>
    /// The vehicle being ridden; NONE means on foot.
    /// </summary>
    public enum Vehicle : int
    {
        NONE,
        UFO,
        OWL,
        TUTTLE,
        SUPER_TUTTLE,
        BROKEN_UFO,
    }
}
