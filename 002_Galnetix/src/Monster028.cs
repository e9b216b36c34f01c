/*
 * Charges at its target and explodes. When a target is attached, the monster first checks that a
 * path to the target's tile exists and drops the action if not. Otherwise it records that tile,
 * plays an attack-ready animation and then force-moves there, reissuing the move until it arrives.
 * It dies on arrival or when a three-second fallback timer runs out, whichever happens first.
 * Death starts a delayed blast over its own tile and the eight tiles around it, and shakes the
 * camera.
 */
using System.Collections;
using UnityEngine;

public class Monster028 : MonsterHaveSkill
{
    public Monster028()
    { }

    /// <summary>
    /// Set once the charge starts. It switches the move animation to the Attack_ set and the death
    /// animation to Dead_2.
    /// </summary>
    private bool m_isAttackStart;
    /// <summary>
    /// Captured when the target is attached, so later movement by the target does not change where
    /// the charge ends.
    /// </summary>
    private Point2D m_Point2D_Destination;
    /// <summary>
    /// Private and only ever increased here. It counts seconds for the fallback kill.
    /// </summary>
    private float m_FallBackTime;

    public override void OnTargetAttach()
    {
        PririRix.MSearchNode _target = null;
        // The found node is discarded; only whether a path exists matters.
        if (!MMapManager.Instance.FindPath(ref _target,
            m_position,
            m_actionTarget.m_position,
            0,
            m_forceMoveArea))
        {
            //목적지에 도달 하지 못할경우
            OnExitAction(m_actionTarget);
            return;
        }
        m_isAttackStart = true;
        m_Point2D_Destination = m_actionTarget.m_position;
        // The AI is stopped before the windup so it cannot move the monster while the charge is
        // being set up.
        StopAI();
        PlayAnimation(
            "Attack_ready",
            OnFinishAnimationAttackready);
    }

    public override void PlayMoveAnimation()
    {
        if (m_isAttackStart)
        {
            PlayAnimation(
                string.Format(
                    "Attack_{0}",
                    PririRix.MDirection.GetMotionName(m_currentDirection, false)
                    ));
        }
        else
        {
            PlayAnimation(
                string.Format(
                    "Move_{0}",
                    PririRix.MDirection.GetMotionName(m_currentDirection, false)
                    ));
        }
    }

    public override void PlayDeadAnimation()
    {
        //카메라 흔들림 체크
        StopAI();
        StartCoroutine(Bomb());

        if (m_isAttackStart)
        {
            PlayAnimation(
                        "Dead_2",
                        OnFinishDead);
        }
        else
        {
            PlayAnimation(
                        "Dead",
                        OnFinishDead);
        }
    }

    void OnFinishAnimationAttackready()
    {
        // The move and the timer run side by side; the first to finish sets the Dead state.
        ForceMove(m_Point2D_Destination, OnFinishMove);
        StartCoroutine(FallBackTime());
    }

    void OnFinishMove()
    {
        // If the fallback timer has already killed the monster, the move is not reissued.
        if (m_currentState == State.Dead)
        {
            return;
        }

        //도착하였으며 종료
        if (m_position == m_Point2D_Destination)
        {
            // On arrival the charge ends in death. Otherwise the same move is reissued with this
            // same callback, which loops until arrival, death or the fallback.
            SetState(State.Dead);
        }
        else
        {
            //아닐경우 초기화
            ForceMove(m_Point2D_Destination, OnFinishMove);
        }
    }

    IEnumerator FallBackTime()
    {
        while (m_FallBackTime < 3f)
        {
            // Time.deltaTime is added each frame; at 60 fps this takes about 180 frames to reach
            // 3.
            m_FallBackTime += Time.deltaTime;
            yield return null;
        }

        SetState(State.Dead);
    }

    IEnumerator Bomb()
    {
        // The blast lands 0.3 seconds after the death animation starts.
        yield return new WaitForSeconds(0.3f);

        //연쇄 폭발처리
        OnAttack(m_position);

        // The direction offsets are added to the tile; pairs such as Up plus Right reach the
        // diagonal tiles.
        OnAttack(m_position + PririRix.MDirection.Direction.Right);
        OnAttack(m_position + PririRix.MDirection.Direction.Left);
        OnAttack(m_position + PririRix.MDirection.Direction.Up);
        OnAttack(m_position + PririRix.MDirection.Direction.Up + PririRix.MDirection.Direction.Right);
        OnAttack(m_position + PririRix.MDirection.Direction.Up + PririRix.MDirection.Direction.Left);
        OnAttack(m_position + PririRix.MDirection.Direction.Down);
        OnAttack(m_position + PririRix.MDirection.Direction.Down + PririRix.MDirection.Direction.Right);
        OnAttack(m_position + PririRix.MDirection.Direction.Down + PririRix.MDirection.Direction.Left);

        MFollowCam.Instance.CameraQueke(0.2f, 1f, true);
    }

    /// <summary>
    /// Each tile is handled in this order: bubbles, water blocks, unit damage, then items.
    /// </summary>
    void OnAttack(Point2D point)
    {
        //버블, 물 블럭 상호작용
        MBubbleManager.Instance.BurstBubble(point);
        MBlockManager.Instance.OnEnterWater(point);

        MUnitManager.Instance.OnDamage(m_attack, point, true, false, false);

        //아이템 처리
        MItemManager.Instance.OnEnterWater(point);
    }
}
