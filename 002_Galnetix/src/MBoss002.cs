/*
 * Runs a grid-based boss whose AI walks through pattern lists, running one action at a time: move,
 * stay, rush, rain, tornado, berserk or patience. Each action ends through a chain of animation
 * callbacks, Invoke timers or coroutines that calls StartAI to play the next entry.
 * m_currrentBoss002AI holds the running action, and damage handling, rush positioning and the
 * tornado coroutines read it to tell whether their action is still current. Rushes slide the
 * transform in PushMove while m_position advances cell by cell, then call
 * m_onRushCompleteDelegate. Warnings and projectiles come from a parts pool that LoadParts fills
 * and MakeParts extends when the pool is empty.
 */
using PririRix;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MBoss002 : MBoss
{
    /// <summary>
    /// Set only by SkillBerserk. It switches the stand, move and damage animations to their angry
    /// variants and is the first condition SkillPatience checks.
    /// </summary>
    bool m_isBerserk = false;
    /// <summary>
    /// Patience charges left. Each Patience action run while berserk uses one; at zero or below,
    /// Patience falls straight through to the next action.
    /// </summary>
    public int m_patienceCount;
    /// <summary>
    /// Radius handed to MMapManager.GetRandomPosition around the boss's cell when Rain picks its
    /// target cells.
    /// </summary>
    public int m_base_rainArea;

    #region Attribute Rush
    delegate void OnRushCompleteDelegate();
    /// <summary>
    /// Called by PushMove once a slide ends. SkillRushMove overwrites it before each leg, so only
    /// one leg may be in flight at a time.
    /// </summary>
    OnRushCompleteDelegate m_onRushCompleteDelegate;
    /// <summary>
    /// World units per second for a rush slide; PushMove multiplies it by Time.deltaTime each
    /// frame.
    /// </summary>
    float m_rushSpeed = 10;
    /// <summary>
    /// Kept from SkillRush so SkillRush1Complete knows how far to slide once the wind-up animation
    /// ends.
    /// </summary>
    int m_rushDistance;
    #endregion

    #region Attribute RushCombo
    /// <summary>
    /// Waypoints of the current rush combo. After each leg, the reached coordinate is written back
    /// into the current entry.
    /// </summary>
    Point2D[] m_rushComboPoints;
    int m_rushComboIndex = 0;
    /// <summary>
    /// Waypoint being approached, which GetBossTarget reports while a RushTarget action runs.
    /// </summary>
    Point2D m_rushPoint = Point2D.zero;
    #endregion

    #region Attribute Rain
    /// <summary>
    /// Number of parts LoadParts creates up front; it is also the capacity handed to the pool.
    /// </summary>
    public int m_base_partsCount;
    public GameObject m_partsPrefab;
    /// <summary>
    /// Callers treat a null from Get as an empty pool and fall back to MakeParts; only
    /// OnFinishAcidSaliva has no fallback.
    /// </summary>
    MPool<MBoss002Parts> m_partsPool;
    #endregion

    #region Attribute AI
    /// <summary>
    /// Cells picked for the next rain. SkillRain and SkillRainPlayer fill it, and the Rain
    /// coroutine takes it over.
    /// </summary>
    List<Point2D> m_rainPoints = new List<Point2D>();
    // Random draws for one rain cell; the area holds at most (2 * m_base_rainArea)^2 cells.
    const int MaxRainPointTries = 200;

    /// <summary>
    /// Action now running. PlayBossAI sets it, so LoadPosition, OnDamage and the Is*AI checks need
    /// at least one action dispatched before they read m_type.
    /// </summary>
    Boss002AI m_currrentBoss002AI;

    /// <summary>
    /// Left empty by LoadPattern, so the Start state goes straight to OverPatternAI on its first
    /// StartAI.
    /// </summary>
    List<Boss002AI> m_patternStart = new List<Boss002AI>();
    /// <summary>
    /// Each list is indexed by m_patternIndex in StartAI for its BossAIState; ChangeDefaultPattern
    /// rebuilds this one.
    /// </summary>
    List<Boss002AI> m_patternDefault = new List<Boss002AI>();
    List<Boss002AI> m_pattern1 = new List<Boss002AI>();
    List<Boss002AI> m_pattern2 = new List<Boss002AI>();
    List<Boss002AI> m_pattern3 = new List<Boss002AI>();
    List<Boss002AI> m_pattern4 = new List<Boss002AI>();
    List<Boss002AI> m_pattern5 = new List<Boss002AI>();
    #endregion

    #region AcidBomb
    /// <summary>
    /// Keeps the bomb count from SkillAcidBomb until its animation callback starts the coroutine.
    /// </summary>
    int m_acidBombCount;
    #endregion

    #region Teleport
    /// <summary>
    /// Teleport destination kept from SkillTeleport until OnFinishTeleportStart moves the boss.
    /// </summary>
    Point2D m_spawnPoint = Point2D.zero;
    #endregion

    #region Skill
    /// <summary>
    /// The flag is set before the Transform animation, so every later stand, move and damage
    /// animation picks the angry set. The AI resumes in OnFinishBerserk.
    /// </summary>
    void SkillBerserk()
    {
        m_isBerserk = true;
        SoundManager.Instance.PlaySound("boss_choco_011");
        PlayAnimation("Transform", OnFinishBerserk, 0);
    }

    void OnFinishBerserk()
    {
        StartAI();
    }

    /// <summary>
    /// The move sound plays on every call. The angry clip is built from the facing's motion name,
    /// and non-berserk movement uses the base animation.
    /// </summary>
    public override void PlayMoveAnimation()
    {
        SoundManager.Instance.PlaySound("boss_choco_002");

        if (m_isBerserk)
        {
            PlayAnimation(string.Format("Move_{0}_angry", MDirection.GetMotionName(m_currentDirection, false)));
        }
        else
        {
            base.PlayMoveAnimation();
        }
    }
    public override void PlayStandAnimation()
    {
        if (m_isBerserk)
        {
            PlayAnimation("Stand_angry");
        }
        else
        {
            PlayAnimation(string.Format("Stand_{0}", MDirection.GetMotionName(m_currentDirection, false)));
        }
    }

    /// <summary>
    /// Three-stage heal, Action2_1 to Action2_3, that uses one charge. It is skipped when the boss
    /// is not berserk or has no charges left.
    /// </summary>
    void SkillPatience()
    {
        if (m_isBerserk == false || m_patienceCount <= 0)
        {
            StartAI();
        }
        else
        {
            --m_patienceCount;
            SoundManager.Instance.PlaySound("boss_choco_007");
            PlayAnimation("Action2_1", OnFinishPatience1);
        }
    }
    void OnFinishPatience1()
    {
        SoundManager.Instance.PlaySound("boss_choco_008");
        PlayAnimation("Action2_2", OnFinishPatience2, 5);
    }
    /// <summary>
    /// The heal is applied as the last stage starts. It is 10% of m_hpMax truncated, so an m_hpMax
    /// of 1234 gives 123.4, which becomes 123.
    /// </summary>
    void OnFinishPatience2()
    {
        SoundManager.Instance.PlaySound("boss_choco_009");
        PlayAnimation("Action2_3", OnFinishPatience3);

        int healAmount = (int)(m_hpMax * 0.1f);
        OnHeal(healAmount);
    }
    void OnFinishPatience3()
    {
        StartAI();
    }

    /// <summary>
    /// Draws count free cells near the boss and drops null results, so fewer drops can fall than
    /// asked. For example, a count of 5 with only 3 free cells gives 3 drops.
    /// </summary>
    void SkillRain(int count)
    {
        m_rainPoints.Clear();
        for (int i = 0; i < count; i++)
        {
            // Each cell starts with a fresh try budget of 0, so one hard-to-place cell does not
            // use up the budget of the next.
            Point2D point = GetRainPoint(0);
            if (point != null)
                m_rainPoints.Add(point);
        }

        SoundManager.Instance.PlaySound("boss_choco_006");
        PlayAnimation("Action1", OnFinishRain);
    }

    /// <summary>
    /// Targets the player's cell as it is when the action starts; the drop lands there one second
    /// after its warning, even if the player has moved.
    /// </summary>
    void SkillRainPlayer()
    {
        m_rainPoints.Clear();
        m_rainPoints.Add(GetPlayer().m_position);

        SoundManager.Instance.PlaySound("boss_choco_006");
        PlayAnimation("Action1", OnFinishRain);
    }

    /// <summary>
    /// This picks a random cell in the rain area that is not already chosen and holds no move or
    /// block collider, by retrying recursively. It gives null after MaxRainPointTries draws, when
    /// the area may have fewer free cells than the requested count.
    /// </summary>
    Point2D GetRainPoint(int tries)
    {
        if (tries >= MaxRainPointTries)
            return null;

        Point2D point = MMapManager.Instance.GetRandomPosition(m_position, m_base_rainArea);

        // List.Contains uses Point2D equality, so a cell already picked in this round is redrawn
        // rather than hit twice.
        if (m_rainPoints.Contains(point))
        {
            return GetRainPoint(tries + 1);
        }

        // Cells holding a move- or block-layer collider are rejected and redrawn.
        Collider2D[] cols = MMapManager.Instance.GetCollider(point, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Block);
        if (cols.Length > 0)
        {
            return GetRainPoint(tries + 1);
        }
        return point;
    }
    /// <summary>
    /// Drops are started and the AI resumes at once, so the next action runs while the rain is
    /// still falling.
    /// </summary>
    void OnFinishRain()
    {
        StartCoroutine(Rain());
        StartAI();
    }

    IEnumerator Rain()
    {
        // The list is swapped out, so a new SkillRain can fill a fresh list while this coroutine
        // drains its own.
        List<Point2D> rainPoints = m_rainPoints;
        m_rainPoints = new List<Point2D>();
        while (rainPoints.Count > 0)
        {
            StartCoroutine(DropRain(rainPoints[0]));
            rainPoints.RemoveAt(0);

            // Drops start 0.25 s apart; five cells start at 0, 0.25, 0.5, 0.75 and 1.0 s, and each
            // lands one second after its start.
            yield return new WaitForSeconds(0.25f);
        }
    }
    /// <summary>
    /// Warns on the 3x3 block around the cell for one second, then drops one part that hits all
    /// nine cells with m_attack.
    /// </summary>
    IEnumerator DropRain(Point2D point)
    {
        List<Point2D> points = new List<Point2D>();
        Point2D.GetNinePointFromCenter(point, ref points);

        ShowWarning(points, 1f);

        yield return new WaitForSeconds(1f);

        MBoss002Parts parts = m_partsPool.Get();
        if (parts == null)
        {
            parts = MakeParts();
        }
        parts.OnRain(point, points.ToArray(), m_attack);
    }

    /// <summary>
    /// Marks the cells m_position + k * GetPoint(direction) for k = 0 to distance - 1 as dangerous
    /// before moving, so a distance of 4 marks the current cell and the next three in line.
    /// </summary>
    void SkillRush(MDirection.Direction direction, int distance)
    {
        m_currentDirection = direction;
        m_rushDistance = distance;

        for (int i = 0; i < distance; i++)
        {
            Point2D pos = m_position + (MDirection.GetPoint(direction) * i);
            MAIManager.Instance.AddDangerDirection(pos, direction);
        }

        // Wind-up animation; SkillRush1Complete then slides the stored distance, and
        // SkillRush2Complete runs when the slide ends.
        PlayAnimation(string.Format("Attack_{0}", MDirection.GetBossMotionName(m_currentDirection)), SkillRush1Complete);
    }

    void SkillRush1Complete()
    {
        SkillRushMove(m_rushDistance, SkillRush2Complete);
    }

    /// <summary>
    /// Shared ending for single rushes and combos. The finishing animation hands control to
    /// StartAI, while Invoke calls OnRushAttack by its method name 0.5 s later, so renaming that
    /// method breaks the call.
    /// </summary>
    void SkillRush2Complete()
    {
        SoundManager.Instance.PlaySound("boss_choco_005");
        PlayAnimation(string.Format("Attack_S_{0}", MDirection.GetBossMotionName(m_currentDirection)), StartAI);
        Invoke("OnRushAttack", 0.5f);
    }

    /// <summary>
    /// Hits the 3x3 block centred one cell ahead of the boss in its facing, shakes the screen, then
    /// clears every boss danger mark, including the block SkillRushComboPoints marked.
    /// </summary>
    void OnRushAttack()
    {
        Point2D pos = m_position + m_currentDirection;
        List<Point2D> points = new List<Point2D>();
        Point2D.GetNinePointFromCenter(pos, ref points);
        MScriptManager.Instance.ScreenQueke(0.7f, 0.5f);
        for (int i = 0; i < points.Count; i++)
        {
            RushEndDamage(points[i]);
        }
        MAIManager.Instance.ClearBossDanger();
    }

    /// <summary>
    /// Applies the impact to one cell, checking in order: the cell must be in the world; a true
    /// from the block or object OnEnterWater handler stops here; otherwise any bubble bursts, items
    /// and units are hit, and the cell's danger mark is removed.
    /// </summary>
    void RushEndDamage(Point2D point)
    {
        if (!MMapManager.Instance.IsInWorld(point))
        {
            return;
        }

        if (MBlockManager.Instance.OnEnterWater(point))
        {
            return;
        }

        if (MObjectManager.Instance.OnEnterWater(point))
        {
            return;
        }

        MBubble bubble = MBubbleManager.Instance.GetBubble(point.X, point.Y);
        if (bubble != null)
        {
            bubble.Burst();
        }

        MItemManager.Instance.OnEnterWater(point);
        MUnitManager.Instance.OnDamage(m_attack, point, true, false, false);
        MUnitManager.Instance.OnLegIronPlayer(point);
        MAIManager.Instance.RemoveBossDangerPoint(point);
    }

    /// <summary>
    /// Resets the combo to the first waypoint. RushTarget and RushPlayer pass a one-entry array,
    /// and RushCombo passes the points stored in its pattern entry.
    /// </summary>
    void SkillRushCombo(Point2D[] points)
    {
        m_rushComboPoints = null;
        m_rushComboPoints = points;
        m_rushComboIndex = 0;

        SkillRushComboPoints();
    }

    /// <summary>
    /// Starts the wind-up animation, whose callback is SkillRushPoint, and meanwhile walks a copy
    /// of the position along the planned path, vertical leg before horizontal as SkillRushPoint
    /// moves, marking each cell dangerous for the AI manager.
    /// </summary>
    void SkillRushComboPoints()
    {
        if (m_rushComboPoints == null || m_rushComboPoints.Length == 0)
        {
            StartAI();
        }

        SoundManager.Instance.PlaySound("boss_choco_003");
        PlayAnimation(string.Format("Attack_{0}", MDirection.GetBossMotionName(m_currentDirection)), SkillRushPoint);

        Point2D tempPosition = m_position;
        MDirection.Direction direction = MDirection.Direction.None;

        for (int i = 0; i < m_rushComboPoints.Length; i++)
        {
            // For example, going from (2,2) to (5,6) marks four cells on the vertical leg and then
            // three on the horizontal leg.
            Point2D p = m_rushComboPoints[m_rushComboIndex];

            if (tempPosition.Y != p.Y)
            {
                if (p.Y > tempPosition.Y)
                {
                    direction = MDirection.Direction.Up;
                }
                else
                {
                    direction = MDirection.Direction.Down;
                }

                // On the first leg tempPosition still equals m_position, so this is the vertical
                // gap to the waypoint.
                int distance = Mathf.Abs(m_position.Y - p.Y);
                for (int j = 0; j < distance; j++)
                {
                    tempPosition = tempPosition + MDirection.GetPoint(direction);
                    MAIManager.Instance.AddDangerDirection(tempPosition, direction);
                }

                // Keeps i on the same slot, so the next pass checks the X axis of this waypoint
                // after Y has been matched.
                i--;
            }
            else if (tempPosition.X != p.X)
            {
                if (p.X > tempPosition.X)
                {
                    direction = MDirection.Direction.Right;
                }
                else
                {
                    direction = MDirection.Direction.Left;
                }

                // The vertical leg changes only Y, so m_position.X still equals tempPosition.X and
                // this is the horizontal gap.
                int distance = Mathf.Abs(m_position.X - p.X);
                for (int j = 0; j < distance; j++)
                {
                    tempPosition = tempPosition + MDirection.GetPoint(direction);
                    MAIManager.Instance.AddDangerDirection(tempPosition, direction);
                }

                i--;
            }
        }
        // The landing block is centred one step past the path's end in the last leg's direction,
        // the same cell OnRushAttack later hits as m_position + m_currentDirection.
        Point2D point = tempPosition + direction;
        List<Point2D> points = new List<Point2D>();
        Point2D.GetNinePointFromCenter(point, ref points);
        for (int i = 0; i < points.Count; i++)
        {
            MAIManager.Instance.AddBossDangerPoint(points[i]);
        }
    }

    /// <summary>
    /// Step of the combo, called again after each leg. It rushes vertically until Y matches, then
    /// horizontally until X matches, then moves to the next waypoint; when none are left it
    /// finishes through SkillRush2Complete.
    /// </summary>
    void SkillRushPoint()
    {
        if (m_rushComboPoints == null || m_rushComboIndex >= m_rushComboPoints.Length)
        {
            SkillRush2Complete();
        }
        else
        {
            m_rushPoint = m_rushComboPoints[m_rushComboIndex];

            if (m_position.Y != m_rushPoint.Y)
            {
                SkillRushVertical(m_rushPoint.Y);
            }
            else if (m_position.X != m_rushPoint.X)
            {
                SkillRushHorizonal(m_rushPoint.X);
            }
            else
            {
                // Both axes already match, so this waypoint is done and the next one is handled in
                // the same call.
                m_rushComboIndex++;
                SkillRushPoint();
            }
        }
    }

    /// <summary>
    /// Sets the facing from the sign of the Y gap; going from Y 2 to Y 6 faces Up and pushes 4
    /// cells.
    /// </summary>
    void SkillRushVertical(int pointY)
    {
        if (pointY > m_position.Y)
        {
            m_currentDirection = MDirection.Direction.Up;
        }
        else
        {
            m_currentDirection = MDirection.Direction.Down;
        }

        int dis = Mathf.Abs(m_position.Y - pointY);
        SkillRushMove(dis, OnEndSkillRushVertical);


    }

    /// <summary>
    /// The callback is stored before the coroutine starts, because PushMove reads
    /// m_onRushCompleteDelegate only when the slide ends.
    /// </summary>
    void SkillRushMove(int distance, OnRushCompleteDelegate onRushCompleteDelegate)
    {
        PlayAnimation(string.Format("Attack_M_{0}", MDirection.GetBossMotionName(m_currentDirection)));
        m_onRushCompleteDelegate = onRushCompleteDelegate;
        OnPush(m_currentDirection, distance);
    }

    /// <summary>
    /// Writes the Y the boss actually reached into the waypoint. A leg stopped early by a wall then
    /// counts as matched, and SkillRushPoint moves on to the X leg instead of retrying.
    /// </summary>
    void OnEndSkillRushVertical()
    {
        m_rushComboPoints[m_rushComboIndex].Y = m_position.Y;
        SkillRushPoint();
    }

    /// <summary>
    /// Horizontal counterpart of SkillRushVertical: it faces Right or Left from the sign of the X
    /// gap and pushes by its absolute size.
    /// </summary>
    void SkillRushHorizonal(int pointX)
    {
        if (pointX > m_position.X)
        {
            m_currentDirection = MDirection.Direction.Right;
        }
        else
        {
            m_currentDirection = MDirection.Direction.Left;
        }

        int dis = Mathf.Abs(m_position.X - pointX);
        SkillRushMove(dis, OnEndSkillRushHorizonal);
    }

    void OnEndSkillRushHorizonal()
    {
        m_rushComboPoints[m_rushComboIndex].X = m_position.X;
        SkillRushPoint();
    }

    public void OnPush(MDirection.Direction direction, int distance)
    {
        StartCoroutine(PushMove(direction, distance));
    }

    /// <summary>
    /// Skips the base behaviour while a rush action runs. IsCheckArrived calls this when a rush is
    /// blocked, and the boss keeps the cell it reached.
    /// </summary>
    public override void LoadPosition()
    {
        if (m_currrentBoss002AI.m_type == Boss002AI.AIType.RushDirection)
            return;
        if (m_currrentBoss002AI.m_type == Boss002AI.AIType.RushCombo)
            return;
        if (m_currrentBoss002AI.m_type == Boss002AI.AIType.RushPlayer)
            return;
        if (m_currrentBoss002AI.m_type == Boss002AI.AIType.RushTarget)
            return;

        base.LoadPosition();
    }

    /// <summary>
    /// m_position is moved one cell ahead at once, so it always holds the cell being entered. From
    /// x=2 going Right with distance 3, cells 3, 4 and 5 are reached, and the transform x is
    /// snapped to 5 on the frame the count hits 3.
    /// </summary>
    IEnumerator PushMove(MDirection.Direction direction, int distance)
    {
        int currentDistance = 0;
        m_position += direction;

        Vector2 directionVector = MDirection.GetVector(direction);
        bool isEndRush = false;

        while (!isEndRush)
        {
            if (m_currentState == State.Dead)
            {
                // Death ends the slide without calling the stored callback, so the action chain
                // stops here.
                yield break;
            }

            Vector2 pos = directionVector * m_rushSpeed * Time.deltaTime;

            Vector2 position = m_transform.position;
            Vector2 nextPosition = position + pos;

            // A cell counts as reached on the frame the next position would reach or pass it. The
            // count rises before it is compared, so a distance of 0 never matches and such a push
            // runs until IsCheckArrived stops it.
            if (IsCanCheckArrived(nextPosition, direction))
            {
                OnExitPosition(m_position);

                currentDistance++;

                if (IsCheckArrived(direction) || currentDistance == distance)
                {
                    // Only the moving axis is rounded to a whole cell. On this frame the
                    // translation is skipped by continue, so the boss does not overshoot.
                    Vector3 finalPos = m_transform.position;

                    if (MDirection.IsHorizontal(direction))
                    {
                        finalPos.x = Mathf.RoundToInt(finalPos.x);
                    }
                    else
                    {
                        finalPos.y = Mathf.RoundToInt(finalPos.y);
                    }
                    m_transform.position = finalPos;
                    isEndRush = true;
                    continue;
                }
                else
                {
                    m_position += direction;
                    OnEnterPosition(m_position);
                }
            }

            m_transform.Translate(pos);
            yield return null;
        }

        // Waits one more frame after the loop before calling the callback.
        yield return null;

        if (m_onRushCompleteDelegate != null)
        {
            m_onRushCompleteDelegate();
        }
    }

    /// <summary>
    /// Compares the next frame's position with the target cell on the moving axis; for Right with
    /// m_position.X of 4, a next x of 4.03 counts. Any other direction never counts as arrived.
    /// </summary>
    bool IsCanCheckArrived(Vector2 nextPosition, MDirection.Direction direction)
    {
        switch (direction)
        {
            case MDirection.Direction.Right:
                {
                    if (nextPosition.x >= m_position.X)
                        return true;
                    return false;
                }
            case MDirection.Direction.Left:
                {
                    if (nextPosition.x <= m_position.X)
                        return true;
                    return false;
                }
            case MDirection.Direction.Up:
                {
                    if (nextPosition.y >= m_position.Y)
                        return true;
                    return false;
                }
            case MDirection.Direction.Down:
                {
                    if (nextPosition.y <= m_position.Y)
                        return true;
                    return false;
                }
        }

        return false;
    }

    /// <summary>
    /// Updates draw depth, then ends the rush if the boss is no longer alive or the cell ahead
    /// cannot be entered under m_canMoveCollider and m_forceMoveArea.
    /// </summary>
    bool IsCheckArrived(MDirection.Direction direction)
    {
        SetDepth();

        if (!m_alive)
        {
            return true;
        }

        if (!IsCanRushDirection(direction))
        {
            LoadPosition();
            return true;
        }

        return false;
    }
    public bool IsCanRushDirection(MDirection.Direction direction)
    {
        if (!MMapManager.Instance.IsCanMoveDirection(m_position, direction, m_canMoveCollider, m_forceMoveArea))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Faces Down and starts three timed coroutines alongside the Action0 animation: a screen quake
    /// then shake, a player pull from 1.5 s to 4.5 s, and missiles at 2.5 s. OnFinishTornado
    /// resumes the AI.
    /// </summary>
    void SkillTornado(Boss002AI.TornadoType type)
    {
        SoundManager.Instance.PlaySound("boss_choco_010");
        // The format string has no placeholder, so the clip is always Action0; the argument
        // expression still sets the facing to Down.
        PlayAnimation(string.Format("Action0", MDirection.GetMotionName(m_currentDirection = MDirection.Direction.Down, false)), OnFinishTornado);

        StartCoroutine(TonadoShake());
        StartCoroutine(OnMagnetic());
        StartCoroutine(ShotMissile(type));
    }

    IEnumerator TonadoShake()
    {
        MScriptManager.Instance.ScreenQueke(0.15f, 1.5f);
        yield return new WaitForSeconds(1.5f);
        MScriptManager.Instance.ScreenShake(0.3f, 3.5f);
    }

    /// <summary>
    /// Pulls the player toward the boss's world position and releases it after 3 s, or sooner if
    /// the action is no longer Tornado or the boss has died. Every exit path calls UnMagnetic.
    /// </summary>
    IEnumerator OnMagnetic()
    {
        yield return new WaitForSeconds(1.5f);
        GetPlayer().OnMagnetic(m_transform.position, 2.5f);

        float magnetticTime = 3f;

        while (true)
        {
            yield return null;

            magnetticTime -= Time.deltaTime;

            if (magnetticTime <= 0 || m_currrentBoss002AI.m_type != Boss002AI.AIType.Tornado || m_currentState == State.Dead)
            {
                GetPlayer().UnMagnetic();
                yield break;
            }
        }
    }

    void OnFinishTornado()
    {
        StartAI();
    }

    /// <summary>
    /// After 2.5 s it gives up if the Tornado action has ended or the boss has died. Otherwise it
    /// fires parts along Up + i: i = 0 to 3 for Normal, 4 to 7 for Diagonal and 0 to 7 for All,
    /// which relies on eight consecutive direction values starting at Up.
    /// </summary>
    IEnumerator ShotMissile(Boss002AI.TornadoType type)
    {
        yield return new WaitForSeconds(2.5f);

        if (m_currrentBoss002AI.m_type != Boss002AI.AIType.Tornado || m_currentState == State.Dead)
        {
            yield break;
        }

        switch (type)
        {
            case Boss002AI.TornadoType.None: break;
            case Boss002AI.TornadoType.Normal:
                {
                    for (int i = 0; i < 4; i++)
                    {
                        MBoss002Parts parts = m_partsPool.Get();
                        if (parts == null)
                        {
                            parts = MakeParts();
                        }
                        parts.OnPush(m_position,
                            (MDirection.Direction)((int)MDirection.Direction.Up + i),
                            m_attack);
                    }
                }
                break;
            case Boss002AI.TornadoType.Diagonal:
                {
                    for (int i = 4; i < 8; i++)
                    {
                        MBoss002Parts parts = m_partsPool.Get();
                        if (parts == null)
                        {
                            parts = MakeParts();
                        }
                        parts.OnPush(m_position,
                            (MDirection.Direction)((int)MDirection.Direction.Up + i),
                            m_attack);
                    }
                }
                break;
            case Boss002AI.TornadoType.All:
                {
                    for (int i = 0; i < 8; i++)
                    {
                        MBoss002Parts parts = m_partsPool.Get();
                        if (parts == null)
                        {
                            parts = MakeParts();
                        }
                        parts.OnPush(m_position,
                            (MDirection.Direction)((int)MDirection.Direction.Up + i),
                            m_attack);
                    }
                }
                break;
        }
    }
    #endregion

    #region override
    /// <summary>
    /// Builds the pool and pre-fills it through RecycleParts. This must run before any skill draws
    /// from m_partsPool.
    /// </summary>
    public override void LoadParts()
    {
        m_partsPool = new MPool<MBoss002Parts>(m_base_partsCount);
        for (int i = 0; i < m_base_partsCount; i++)
        {
            RecycleParts(MakeParts());
        }
    }
    /// <summary>
    /// Loads the patterns after base.Init and sets the move speed from its base value.
    /// </summary>
    public override void Init()
    {
        base.Init();

        m_moveSpeed = m_base_moveSpeed;
        LoadPattern();
    }

    public override void PlaySpawnAnimation()
    {
        SoundManager.Instance.PlaySound("boss_choco_001");
        base.PlaySpawnAnimation();
    }

    /// <summary>
    /// GetAIPoint is evaluated here, so the RushCombo waypoints are fixed when Init runs rather
    /// than when each combo starts.
    /// </summary>
    void LoadPattern()
    {
        m_patternStart.Clear();

        m_patternDefault.Clear();
        // Default loop: short moves toward a target cell, distance-5 rushes, half-second stays,
        // and rain on the player's cell.
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.TargetMove_Distance, 2));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.RushTarget, new object[] { Boss002AI.RushTargetType.Distance, 5 }));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Stay, 0.5f));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.TargetMove_Distance, 2));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.RainPlayer, null));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.RushTarget, new object[] { Boss002AI.RushTargetType.Distance, 5 }));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Stay, 0.5f));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.TargetMove_Distance, 2));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.RushTarget, new object[] { Boss002AI.RushTargetType.Distance, 5 }));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Stay, 0.5f));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.TargetMove_Distance, 2));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.RainPlayer, null));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.RushTarget, new object[] { Boss002AI.RushTargetType.Distance, 5 }));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Stay, 0.5f));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.RainPlayer, null));

        m_pattern1.Clear();
        // Event lists run once each; when an index passes the end, OverPatternAI is called.
        m_pattern1.Add(new Boss002AI(Boss002AI.AIType.RushCombo, new object[] { GetAIPoint(MDirection.Direction.None) }));
        m_pattern1.Add(new Boss002AI(Boss002AI.AIType.Tornado, Boss002AI.TornadoType.Diagonal));
        m_pattern1.Add(new Boss002AI(Boss002AI.AIType.Tornado, Boss002AI.TornadoType.Normal));

        m_pattern2.Clear();
        m_pattern2.Add(new Boss002AI(Boss002AI.AIType.RushPlayer, null));
        m_pattern2.Add(new Boss002AI(Boss002AI.AIType.Tornado, Boss002AI.TornadoType.Normal));
        m_pattern2.Add(new Boss002AI(Boss002AI.AIType.RushCombo, new object[] { GetAIPoint(MDirection.Direction.None) }));
        m_pattern2.Add(new Boss002AI(Boss002AI.AIType.Tornado, Boss002AI.TornadoType.All));

        m_pattern3.Clear();
        m_pattern3.Add(new Boss002AI(Boss002AI.AIType.RushCombo, new object[] { GetAIPoint(MDirection.Direction.None) }));
        m_pattern3.Add(new Boss002AI(Boss002AI.AIType.Berserk, null));

        m_pattern4.Clear();
        m_pattern4.Add(new Boss002AI(Boss002AI.AIType.Rain, 2));
        m_pattern4.Add(new Boss002AI(Boss002AI.AIType.RushPlayer, null));
        m_pattern4.Add(new Boss002AI(Boss002AI.AIType.Rain, 3));
        m_pattern4.Add(new Boss002AI(Boss002AI.AIType.RushPlayer, null));
        m_pattern4.Add(new Boss002AI(Boss002AI.AIType.Rain, 5));
        m_pattern4.Add(new Boss002AI(Boss002AI.AIType.RushPlayer, null));

        m_pattern5.Clear();
        m_pattern5.Add(new Boss002AI(Boss002AI.AIType.RushCombo, new object[] { GetAIPoint(MDirection.Direction.None) }));
        m_pattern5.Add(new Boss002AI(Boss002AI.AIType.Rain, 3));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Stay, 0.5f));
        m_pattern5.Add(new Boss002AI(Boss002AI.AIType.Rain, 3));
        m_pattern5.Add(new Boss002AI(Boss002AI.AIType.Tornado, Boss002AI.TornadoType.All));
        m_pattern5.Add(new Boss002AI(Boss002AI.AIType.Rain, 3));
        m_pattern5.Add(new Boss002AI(Boss002AI.AIType.RushPlayer, null));
    }

    /// <summary>
    /// Replaces the default loop once NextPattern reaches Event3, whose list ends in Berserk. The
    /// new loop adds Patience heals, free straight moves and three-cell rain.
    /// </summary>
    void ChangeDefaultPattern()
    {
        m_patternDefault.Clear();
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Patience, null));

        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.FreeMoveStraight, null));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.RushTarget, new object[] { Boss002AI.RushTargetType.Distance, 5 }));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Stay, 0.5f));

        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.FreeMoveStraight, null));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Rain, 3));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Stay, 0.5f));

        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.FreeMoveStraight, null));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Patience, null));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.Stay, 0.5f));
        m_patternDefault.Add(new Boss002AI(Boss002AI.AIType.RushTarget, new object[] { Boss002AI.RushTargetType.Distance, 5 }));
    }

    /// <summary>
    /// Post-increment plays the current entry and advances the index; an index of 2 plays entry 2
    /// and leaves 3 for the next call. Nothing runs while IsCanStartMoveAI is false.
    /// </summary>
    public override void StartAI()
    {
        if (!IsCanStartMoveAI())
            return;

        switch (m_currentBossAIState)
        {
            case BossAIState.Start:
                PlayPatternAI(m_patternStart, m_patternIndex++);
                break;
            case BossAIState.Defalut:
                PlayPatternAI(m_patternDefault, m_patternIndex++);
                break;
            case BossAIState.Event1:
                PlayPatternAI(m_pattern1, m_patternIndex++);
                break;
            case BossAIState.Event2:
                PlayPatternAI(m_pattern2, m_patternIndex++);
                break;
            case BossAIState.Event3:
                PlayPatternAI(m_pattern3, m_patternIndex++);
                break;
            case BossAIState.Event4:
                PlayPatternAI(m_pattern4, m_patternIndex++);
                break;
            case BossAIState.Event5:
                PlayPatternAI(m_pattern5, m_patternIndex++);
                break;
        }
    }

    /// <summary>
    /// A null list or an index past the end goes to OverPatternAI instead of playing an action.
    /// </summary>
    public void PlayPatternAI(List<Boss002AI> pattern, int index)
    {
        if (pattern == null || index >= pattern.Count)
        {
            OverPatternAI();
        }
        else
        {
            PlayBossAI(pattern[index]);
        }
    }

    /// <summary>
    /// The Invoke may fire after another action has taken over; the type check stops it from
    /// calling StartAI a second time.
    /// </summary>
    void StayComplete()
    {
        if (m_currrentBoss002AI.m_type != Boss002AI.AIType.Stay)
            return;
        StartAI();
    }
    /// <summary>
    /// Same guard for movement callbacks: StartAI is called only if a movement or stay action is
    /// still current.
    /// </summary>
    void DefaultAIComplete()
    {
        if (IsAIDefault() == false)
        {
            return;
        }
        StartAI();
    }

    /// <summary>
    /// The current action is set before dispatch because the callbacks and damage checks read it.
    /// The m_param casts must match the boxed types in LoadPattern: a Stay entry built with the int
    /// 1 would throw InvalidCastException on the float unbox.
    /// </summary>
    void PlayBossAI(Boss002AI boss002AI)
    {
        m_currrentBoss002AI = boss002AI;
        switch (boss002AI.m_type)
        {
            case Boss002AI.AIType.Stay:
                {
                    SetState(State.Stand);
                    float time = (float)boss002AI.m_param;
                    Invoke("StayComplete", time);
                }
                break;
            case Boss002AI.AIType.LineMove:
                DefaultLineMove(DefaultAIComplete);
                break;
            case Boss002AI.AIType.LineMoveStraight:
                DefaultLineMoveStraight(DefaultAIComplete);
                break;
            case Boss002AI.AIType.FreeMoveStraight:
                DefaultFreeMoveStraight(DefaultAIComplete);
                break;
            case Boss002AI.AIType.TargetMove_Distance:
                {
                    int distance = (int)boss002AI.m_param;
                    DefaultTargetMoveDistance(distance, DefaultAIComplete);
                }
                break;
            case Boss002AI.AIType.TargetMove_Area:
                {
                    int area = (int)boss002AI.m_param;
                    DefaultTargetMoveArea(area, DefaultAIComplete);
                }
                break;
            case Boss002AI.AIType.TargetMove_Point:
                {
                    Point2D point = (Point2D)boss002AI.m_param;
                    DefaultTargetMove(point, DefaultAIComplete);
                }
                break;
            case Boss002AI.AIType.RushTarget:
                {
                    object[] param = (object[])boss002AI.m_param;
                    Boss002AI.RushTargetType targetType = (Boss002AI.RushTargetType)param[0];
                    // If the target type matches no case, the rush targets the boss's own cell and
                    // SkillRushPoint finishes at once.
                    Point2D target = m_position;
                    switch (targetType)
                    {
                        case Boss002AI.RushTargetType.Distance:
                            {
                                int distance = (int)param[1];
                                target = MMapManager.Instance.GetPointDistance(m_position, m_canMoveCollider, distance, m_forceMoveArea);
                            }
                            break;
                        case Boss002AI.RushTargetType.Point:
                            {
                                target = (Point2D)param[1];
                                break;
                            }
                        case Boss002AI.RushTargetType.Area:
                            {
                                int area = (int)param[1];
                                target = MMapManager.Instance.GetPointArea(m_position, m_canMoveCollider, area, m_forceMoveArea);
                                break;
                            }
                        case Boss002AI.RushTargetType.Target:
                            {
                                MSpace targetSpace = (MSpace)param[1];
                                target = targetSpace.m_position;
                                break;
                            }
                    }

                    SkillRushCombo(new Point2D[] { target });
                }
                break;
            case Boss002AI.AIType.RushDirection:
                {
                    object[] param = (object[])boss002AI.m_param;
                    MDirection.Direction direction = (MDirection.Direction)param[0];
                    int distance = (int)param[1];
                    SkillRush(direction, distance);
                }
                break;
            case Boss002AI.AIType.RushCombo:
                {
                    object[] param = (object[])boss002AI.m_param;
                    List<Point2D> points = new List<Point2D>();
                    for (int i = 0; i < param.Length; i++)
                    {
                        points.Add((Point2D)param[i]);
                    }
                    SkillRushCombo(points.ToArray());
                }
                break;
            case Boss002AI.AIType.RushPlayer:
                {
                    SkillRushCombo(new Point2D[] { GetPlayer().m_position });
                }
                break;
            case Boss002AI.AIType.Rain:
                {
                    int count = (int)boss002AI.m_param;
                    SkillRain(count);
                }
                break;
            case Boss002AI.AIType.RainPlayer:
                {
                    SkillRainPlayer();
                }
                break;
            case Boss002AI.AIType.Tornado:
                {
                    Boss002AI.TornadoType type = (Boss002AI.TornadoType)boss002AI.m_param;
                    SkillTornado(type);
                }
                break;
            case Boss002AI.AIType.Berserk:
                {
                    SkillBerserk();
                }
                break;
            case Boss002AI.AIType.Patience:
                {
                    SkillPatience();
                }
                break;
        }
    }

    /// <summary>
    /// Warning overloads: lists are expanded down to single cells, and a cell outside the world is
    /// skipped without taking a part.
    /// </summary>
    void ShowWarning(List<List<Point2D>> points, float time)
    {
        for (int i = 0; i < points.Count; i++)
        {
            ShowWarning(points[i], time);
        }
    }
    void ShowWarning(List<Point2D> points, float time)
    {
        for (int i = 0; i < points.Count; i++)
        {
            ShowWarning(points[i], time);
        }
    }
    void ShowWarning(Point2D point, float time)
    {
        if (!MMapManager.Instance.IsInWorld(point))
        {
            return;
        }
        MBoss002Parts part = m_partsPool.Get();
        if (part == null)
        {
            part = MakeParts();
        }
        part.OnShowWarning(point, time);
    }

    /// <summary>
    /// Stores the count and starts the bomb coroutine from the Action animation's callback.
    /// </summary>
    void SkillAcidBomb(int count)
    {
        m_acidBombCount = count;
        PlayAnimation("Action", OnFinishAcidBombMotion);
    }

    void OnFinishAcidBombMotion()
    {
        StartCoroutine(AcidBomb(m_acidBombCount));
        StartAI();
    }

    /// <summary>
    /// Each bomb reads the player's cell anew, so the bombs follow the player. Each one waits one
    /// second after its warning, so count bombs take about count seconds.
    /// </summary>
    IEnumerator AcidBomb(int count)
    {
        while (count > 0)
        {
            --count;

            Point2D point = GetPlayer().m_position;

            List<Point2D> points = new List<Point2D>();
            Point2D.GetNinePointFromCenter(point, ref points);

            ShowWarning(points, 1f);
            yield return new WaitForSeconds(1f);

            MBoss002Parts parts = m_partsPool.Get();
            if (parts == null)
            {
                parts = MakeParts();
            }
            parts.OnRain(point, points.ToArray(), m_attack);
        }

        OnFinishAcidBomb();
    }

    void OnFinishAcidBomb()
    {
        Debug.Log("OnFinishAcidBomb");
    }

    /// <summary>
    /// Faces the player when their offset maps to a direction; otherwise it keeps the current
    /// facing.
    /// </summary>
    void SkillAcidSaliva()
    {
        MDirection.Direction direction = MDirection.Direction.None;

        m_actionTarget = GetPlayer();
        Point2D dir = m_actionTarget.m_position - m_position;
        direction = MDirection.GetDirection(dir);

        if (direction != MDirection.Direction.None)
        {
            m_currentDirection = direction;
        }

        PlayAnimation(string.Format("Attack_{0}", MDirection.GetMotionName(m_currentDirection, false)), OnFinishAcidSaliva);
    }

    /// <summary>
    /// With an empty pool, no projectile is fired because there is no MakeParts fallback here; the
    /// AI resumes either way.
    /// </summary>
    void OnFinishAcidSaliva()
    {
        MBoss002Parts part = m_partsPool.Get();
        if (part != null)
        {
            part.OnPush(m_position, m_currentDirection, m_attack);
        }

        StartAI();
    }

    /// <summary>
    /// Point2D.zero means pick a random position inside the map margins; any other point is used as
    /// given.
    /// </summary>
    void SkillTeleport(Point2D spawnPoint)
    {
        if (spawnPoint == Point2D.zero)
        {
            m_spawnPoint = MMapManager.Instance.GetRandomPositionMargin(m_margin_top, m_margin_bottom, m_margin_left, m_margin_right);
        }
        else
        {
            m_spawnPoint = spawnPoint;
        }

        PlayAnimation("Action4", OnFinishTeleportStart);
    }

    void OnFinishTeleportStart()
    {
        Teleport(m_spawnPoint);
        PlayAnimation("Action5", OnFinishTeleportEnd);
    }

    void OnFinishTeleportEnd()
    {
        StartAI();
    }
    #endregion
    #region Function
    /// <summary>
    /// When base.NextPattern advances into Event3, the default loop is swapped for the berserk one.
    /// </summary>
    public override bool NextPattern()
    {
        if (!base.NextPattern())
            return false;

        if (m_currentBossAIState == BossAIState.Event3)
        {
            ChangeDefaultPattern();
        }
        return true;
    }
    /// <summary>
    /// The AI is stopped before the death animation so no pending action starts during it.
    /// </summary>
    public override void PlayDeadAnimation()
    {
        StopAI();
        PlayAnimation("Balloon_die", OnFinishDead);
    }
    /// <summary>
    /// Each new part is spawned at the origin and given RecycleParts, so it can return itself to
    /// this boss's pool.
    /// </summary>
    MBoss002Parts MakeParts()
    {
        MBoss002Parts parts = Instantiate(m_partsPrefab, Vector3.zero, Quaternion.identity).GetComponent<MBoss002Parts>();
        parts.SetRecycleDelegate(RecycleParts);
        return parts;
    }
    /// <summary>
    /// The cast throws InvalidCastException if an MWeapon that is not an MBoss002Parts is passed.
    /// </summary>
    public void RecycleParts(MWeapon parts)
    {
        m_partsPool.Add((MBoss002Parts)parts);
    }
    #endregion

    #region Damage
    /// <summary>
    /// The checks run in order: damageable state, boss damage gate, then the AI gate. During
    /// Patience the boss enters the damage state without losing HP, and PlayDamageAnimation's
    /// Patience branch ends that action.
    /// </summary>
    public override void OnDamage(MAttack attack)
    {
        if (IsCanDamageState() == false)
        {
            return;
        }

        if (isCanDamageBoss() == false)
        {
            DecreaseHP(null);
            return;
        }

        if (IsCanDamageAI() == false)
            return;

        if (m_currrentBoss002AI.m_type == Boss002AI.AIType.Patience)
        {
            SetState(State.Damage);
            return;
        }

        DecreaseHP(attack);

        // CheckPattern runs before the death check, so a fatal hit can still move the pattern
        // state.
        CheckPattern();
        if (m_hp <= 0)
        {
            BossDead();
            MAIManager.Instance.ClearBossDanger();
        }
        else
        {
            SoundManager.Instance.PlaySound("boss_choco_012");
            // Skill actions show only a hit effect so they keep running; movement, stays and
            // Patience get the full damage motion.
            if (IsSkipDamageMotionAI())
            {
                OnDamageEffect(1);
            }
            else
            {
                SetState(State.Damage);
            }
        }
    }

    public override void BossDead()
    {
        SoundManager.Instance.PlaySound("boss_choco_013");
        base.BossDead();
    }

    public override void PlayDamageAnimation()
    {
        if (m_currrentBoss002AI.m_type == Boss002AI.AIType.Patience)
        {
            PlayAnimation("Shot_Action2", OnFinishPatience3);
        }
        else
        {
            if (m_isBerserk)
            {
                PlayAnimation(string.Format("Shot_angry_{0}", MDirection.GetMotionName(m_currentDirection, false)), OnFinishDamage);
            }
            else
            {
                base.PlayDamageAnimation();
            }
        }
    }
    /// <summary>
    /// Every action type falls to the default case, so damage is never blocked here.
    /// </summary>
    protected override bool IsCanDamageAI()
    {
        Boss002AI.AIType type = m_currrentBoss002AI.m_type;

        switch (type)
        {
            default:
                return true;
        }
    }
    /// <summary>
    /// For example, a hit during Tornado returns true and shows only OnDamageEffect(1), while a hit
    /// during Stay returns false and plays the damage state.
    /// </summary>
    protected override bool IsSkipDamageMotionAI()
    {
        if (IsAIDefault())
            return false;

        Boss002AI.AIType type = m_currrentBoss002AI.m_type;

        switch (type)
        {
            case Boss002AI.AIType.Patience:
                return false;
            default:
                return true;
        }
    }
    #endregion
    #region Bose AI
    /// <summary>
    /// Movement and Stay actions count as default; the AI complete callbacks and the damage-motion
    /// rule depend on this.
    /// </summary>
    protected override bool IsAIDefault()
    {
        switch (m_currrentBoss002AI.m_type)
        {
            case Boss002AI.AIType.LineMove:
            case Boss002AI.AIType.LineMoveStraight:
            case Boss002AI.AIType.FreeMove:
            case Boss002AI.AIType.FreeMoveStraight:
            case Boss002AI.AIType.TargetMove_Area:
            case Boss002AI.AIType.TargetMove_Distance:
            case Boss002AI.AIType.TargetMove_Point:
            case Boss002AI.AIType.Stay:
                return true;
        }
        return false;
    }

    protected override string GetBossAITypeString()
    {
        return m_currrentBoss002AI.m_type.ToString();
    }
    /// <summary>
    /// Only target moves and RushTarget report a target cell; RushPlayer, RushCombo and all other
    /// actions return Point2D.zero.
    /// </summary>
    protected override Point2D GetBossTarget()
    {
        switch (m_currrentBoss002AI.m_type)
        {
            case Boss002AI.AIType.TargetMove_Area:
            case Boss002AI.AIType.TargetMove_Distance:
            case Boss002AI.AIType.TargetMove_Point:
                return m_moveTarget;
            case Boss002AI.AIType.RushTarget:
                return m_rushPoint;
        }

        return Point2D.zero;
    }
    #endregion
}
