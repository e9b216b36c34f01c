/*
 * A reusable boss attack piece with three modes, each ending in Recycle. As a warning it marks a
 * danger point and plays "Warning" for a given time. As acid rain it plays "Shot", damages every
 * listed point, then for two seconds listens to map enter events to slow a player stepping on
 * those points, then clears their danger points. As a push it slides in a direction each frame
 * until its leading half-cell overlaps a move-layer or character-layer collider, damaging any
 * player hit, then plays "Dead".
 */
using UnityEngine;
using PririRix;
using System.Collections;

public class MBoss002Parts : MAnimationWeapon
{
    public enum State
    {
        None = 0,
        Shot,
        Move,
        Dead
    }
    private MDirection.Direction m_currentDirection;
    private float m_moveSpeed = 10f;
    /// <summary>
    /// Local offsets of the visual child for the warning and acid bomb modes; OnPush overwrites the
    /// offset per direction below.
    /// </summary>
    private Vector3 m_warningPosition = new Vector3(0.5f, 0.5f, 0f);
    private Vector3 m_AcidBombPosition = new Vector3(0.5f, 0f, 0f);

    /// <summary>
    /// Right and RightUp share one offset, as do Left and LeftUp.
    /// </summary>
    private Vector3 m_rightPosition = new Vector3(1f, 1f, 0f);
    private Vector3 m_leftPosition = new Vector3(0f, 1f, 0f);
    private Vector3 m_upPosition = new Vector3(0.5f, 1f, 0f);
    private Vector3 m_downPosition = new Vector3(0.5f, 0f, 0f);

    private Vector3 m_rightUpPosition = new Vector3(1f, 1f, 0f);
    private Vector3 m_leftUpPosition = new Vector3(0f, 1f, 0f);
    private Vector3 m_rightDownPosition = new Vector3(1f, 0f, 0f);
    private Vector3 m_leftDownPosition = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Set by OnRain and read by the damage pass, EnterSpace and RainEffect, so OnRain must run
    /// before any of them.
    /// </summary>
    private Point2D[] m_rainPoints;
    private float m_size;

    public void OnShowWarning(Point2D point, float time)
    {
        MAIManager.Instance.AddBossDangerPoint(point);
        m_visualObject.transform.localPosition = m_warningPosition;
        m_visualObject.SetActive(true);
        SetPosition(point);
        PlayAnimation("Warning", OnFinishWarning, time);
    }
    private void OnFinishWarning()
    {
        Recycle();
    }
    public void OnRain(Point2D point, Point2D[] points, MAttack attack)
    {
        m_rainPoints = null;
        m_rainPoints = points;
        m_attack = attack;
        m_visualObject.transform.localPosition = m_AcidBombPosition;
        m_visualObject.SetActive(true);
        SetPosition(point);
        SoundManager.Instance.PlaySound("boss_flower_010");
        PlayAnimation("Shot", OnFinishDropRain);
    }
    private void OnFinishDropRain()
    {
        for (int index = 0; index < m_rainPoints.Length; ++index)
        {
            RainDropDamage(m_rainPoints[index]);
        }
        // The rain lingers for 2 seconds after the drop before cleanup.
        StartCoroutine(RainEffect(2f));
    }
    /// <summary>
    /// Subscribed only while RainEffect waits; if a point appears twice in m_rainPoints, a player
    /// entering it gets OnBlueDevil(3f) twice.
    /// </summary>
    public void EnterSpace(MSpace space, Point2D point)
    {
        if (space is MPlayer)
        {
            for (int index = 0; index < m_rainPoints.Length; ++index)
            {
                if (m_rainPoints[index] == point)
                {
                    ((MUnit)space).OnBlueDevil(3f);
                }
            }
        }
    }
    IEnumerator RainEffect(float time)
    {
        MMapManager.Instance.m_onEnterSpace += EnterSpace;
        yield return new WaitForSeconds(time);
        MMapManager.Instance.m_onEnterSpace -= EnterSpace;
        // Removes one danger point per rain point once the linger ends.
        for (int index = 0; index < m_rainPoints.Length; ++index)
        {
            MAIManager.Instance.RemoveBossDangerPoint(m_rainPoints[index]);
        }        
        Recycle();
    }
    /// <summary>
    /// Checks run in order and stop early: a point outside the world, or one whose block or object
    /// manager reports true from OnEnterWater, reaches no bubble, item or unit.
    /// </summary>
    private void RainDropDamage(Point2D point)
    {
        if (MMapManager.Instance.IsInWorld(point) == false)
        {
            return;
        }
        if (MBlockManager.Instance.OnEnterWater(point) == true)
        {
            return;
        }
        if (MObjectManager.Instance.OnEnterWater(point) == true)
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
    }
    public void OnPush(Point2D position, MDirection.Direction direction, MAttack attack)
    {
        m_attack = attack;
        m_visualObject.SetActive(true);
        PlayAnimation("Move");
        SetPosition(position);
        m_currentDirection = direction;
        // A direction outside these eight cases keeps whatever offset the previous use left.
        switch (m_currentDirection)
        {
            case MDirection.Direction.Right:
                m_visualObject.transform.localPosition = m_rightPosition;
                break;
            case MDirection.Direction.Left:
                m_visualObject.transform.localPosition = m_leftPosition;
                break;
            case MDirection.Direction.Up:
                m_visualObject.transform.localPosition = m_upPosition;
                break;
            case MDirection.Direction.Down:
                m_visualObject.transform.localPosition = m_downPosition;
                break;
            case MDirection.Direction.RightUp:
                m_visualObject.transform.localPosition = m_rightUpPosition;
                break;
            case MDirection.Direction.RightDown:
                m_visualObject.transform.localPosition = m_rightDownPosition;
                break;
            case MDirection.Direction.LeftUp:
                m_visualObject.transform.localPosition = m_leftUpPosition;
                break;
            case MDirection.Direction.LeftDown:
                m_visualObject.transform.localPosition = m_leftDownPosition;
                break;
        }
        StartCoroutine(PushMove());
    }
    IEnumerator PushMove()
    {
        Vector2 directionVector = MDirection.GetVector(m_currentDirection);
        // The visual is rotated to the direction's angle; OnFinishiArrive resets it.
        m_visualObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, MDirection.GetAngle(m_currentDirection)));

        while (true)
        {
            // Distance for this frame; with speed 10 and a deltaTime of 0.02 the step is 0.2
            // units.
            Vector2 pos = directionVector * m_moveSpeed * Time.deltaTime;
            Vector2 start = m_transform.position;
            if (MDirection.IsHorizontal(m_currentDirection) == true)
            {
                // Lowers the box by the visual's offset y minus 1: an offset y of 1 gives no
                // shift, an offset y of 0 gives -1.
                start.y += m_visualObject.transform.localPosition.y - 1f;
            }
            start = start + pos;
            // The probe is a one-unit square placed where the piece will be after this step.
            Vector2 end = start + Vector2.one;

            Vector2 margin = Vector2.zero;
            float gab = 0.05f;
            // Shrinks the sides across the movement by 0.05, so a horizontal box spans y from
            // start.y+0.05 to start.y+0.95 and neighbours merely touching those edges are not hit.
            if (MDirection.IsHorizontal(m_currentDirection) == true)
            {
                margin = new Vector2(0f, gab);
            }
            else if (MDirection.IsVertical(m_currentDirection))
            {
                margin = new Vector2(gab, 0f);
            }
            start += margin;
            end -= margin;

            // Keeps only the leading half of the box; only the first nonzero component is used, so
            // a diagonal with any x movement trims along x. Moving right, x spans start.x+0.5 to
            // start.x+1.
            if (directionVector.x > 0f)
            {
                start.x += 0.5f;
            }
            else if (directionVector.x < 0f)
            {
                end.x -= 0.5f;
            }
            else if (directionVector.y > 0f)
            {
                start.y += 0.5f;
            }
            else if (directionVector.y < 0f)
            {
                end.y -= 0.5f;
            }
            Collider2D[] colliders = Physics2D.OverlapAreaAll(start, end, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Character);


            // Any overlap stops the piece, not just a player; only colliders tagged Player take
            // damage.
            if (colliders.Length > 0)
            {
                string tags = string.Empty;
                foreach (Collider2D col in colliders)
                {
                    if (col.CompareTag("Player") == true)
                    {
                        col.GetComponentInParent<MPlayer>().OnDamage(m_attack);
                    }
                    tags += " " + col.tag;
                }
                // yield break ends the loop so this frame's Translate is skipped, and recycling
                // waits for the Dead animation.
                PlayAnimation("Dead", OnFinishiArrive);
                yield break;
            }
            // Movement is applied only after the probe finds the path clear.
            m_transform.Translate(pos);
            yield return null;
        }
    }

    private void OnFinishiArrive()
    {
        // Warning and rain modes never set the rotation, so it is reset here before the piece is
        // reused.
        m_visualObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        Recycle();
    }
}
