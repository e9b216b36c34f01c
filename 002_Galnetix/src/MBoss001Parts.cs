
/*
 * Drives one short-lived boss effect piece. Each public entry point stores the attack, offsets and
 * shows the visual object, places it on a grid point and plays an animation whose finish handler
 * recycles the piece. Root attacks and acid bombs damage the cells they hit. Acid saliva instead
 * travels each frame until its probe box overlaps something. Boss danger points are added by the
 * warning and removed after root attacks and acid bombs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PririRix;

public class MBoss001Parts : MAnimationWeapon
{
    public enum State
    {
        None,
        Spawn,
        Shot,
        Move,
        Stand,
        Dead
    }

    /// <summary>
    /// Set by OnAcidSaliva and read by every PushMove frame for the step vector, rotation, probe
    /// margins and trimming.
    /// </summary>
    private MDirection.Direction m_currentDirection;

    private float m_size;

    /// <summary>
    /// Units per second, because PushMove multiplies it by Time.deltaTime.
    /// </summary>
    private float m_moveSpeed = 10.0f;

    private Vector3 m_warningPosition = new Vector3(0.5f, 0.5f);
    private Vector3 m_rootAttackPosition = new Vector3(0.5f, 0.5f);
    private Vector3 m_AcidBombPosition = new Vector3(0.5f, 0.0f);

    /// <summary>
    /// For horizontal travel, the y of these offsets also lifts PushMove's probe: y = 2 shifts it
    /// up by 2 - 1 = 1.
    /// </summary>
    private Vector3 m_rightPosition = new Vector3(1.0f, 2.0f);
    private Vector3 m_leftPosition = new Vector3(0.0f, 2.0f);
    private Vector3 m_upPosition = new Vector3(0.5f, 1.0f);
    private Vector3 m_downPosition = new Vector3(0.5f, 0.0f);

    public void OnShowWarning(Point2D point, float time)
    {
        // The mark is not cleared when the warning ends; only OnFinishRootAttack and
        // OnFinishAcidBomb remove marks.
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


    public void OnRootAttack(Point2D point, MAttack attack)
    {
        m_attack = attack;

        m_visualObject.transform.localPosition = m_rootAttackPosition;
        m_visualObject.SetActive(true);
        SetPosition(point);

        // Damage lands at once, before the Spawn animation plays.
        RootAttackDamage(point);

        SoundManager.Instance.PlaySound("boss_flower_011");
        PlayAnimation("Spawn", OnFinishRootAttack);
    }

    /// <summary>
    /// Unlike AcidBombDamage, this has no world check and no early exit for blocks or objects.
    /// </summary>
    private void RootAttackDamage(Point2D point)
    {
        MItemManager.Instance.OnEnterWater(point);
        MUnitManager.Instance.OnDamage(m_attack, point, true);

        MBubble bubble = MBubbleManager.Instance.GetBubble(point.X, point.Y);
        if (bubble != null)
        {
            bubble.Burst();
        }
    }

    private void OnFinishRootAttack()
    {
        // Clears only the single cell at m_position.
        MAIManager.Instance.RemoveBossDangerPoint(m_position);

        Recycle();
    }

    public void OnAcidBomb(Point2D point, MAttack attack)
    {
        m_attack = attack;

        m_visualObject.transform.localPosition = m_AcidBombPosition;
        m_visualObject.SetActive(true);
        SetPosition(point);

        SoundManager.Instance.PlaySound("boss_flower_010");

        // The cells are hit 0.35 seconds into the Shot animation, while Recycle waits for the
        // animation to finish.
        StartCoroutine(OnFinishAcidBomb(0.35f));

        PlayAnimation("Shot", Recycle);
    }

    private IEnumerator OnFinishAcidBomb(float time)
    {
        yield return new WaitForSeconds(time);

        List<Point2D> points = new List<Point2D>();
        // Every listed cell has its danger mark removed, even when AcidBombDamage returns early
        // for it.
        Point2D.GetNinePointFromCenter(m_position, ref points);
        for (int i = 0; i < points.Count; ++i)
        {
            Point2D point = points[i];
            AcidBombDamage(point);

            MAIManager.Instance.RemoveBossDangerPoint(point);
        }
    }

    private void AcidBombDamage(Point2D point)
    {
        if (MMapManager.Instance.IsInWorld(point) == false)
        {
            return;
        }

        // A block or object that takes the water stops the blast on that cell, so bubbles, items
        // and units there are untouched.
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
        MUnitManager.Instance.OnDamage(m_attack, point, true, true);
    }

    public void OnBreed(Point2D point)
    {
        m_visualObject.SetActive(true);
        SetPosition(point);

        PlayAnimation("Shot", OnFinishBreed);
    }

    private void OnFinishBreed()
    {
        // Spawns at the end of the animation, at the cell where the piece stands.
        MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Monster, 9, 0, 0, m_position.X, m_position.Y);

        Recycle();
    }

    public void OnAcidSaliva(Point2D position, MDirection.Direction direction, MAttack attack)
    {
        m_attack = attack;

        m_visualObject.SetActive(true);
        PlayAnimation("Move", null);
        SetPosition(position);

        m_currentDirection = direction;

        // Any other direction leaves the previous localPosition in place.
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
        }

        StartCoroutine(PushMove());
    }

    private IEnumerator PushMove()
    {
        Vector2 directionVector = MDirection.GetVector(m_currentDirection);
        m_visualObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, MDirection.GetAngle(m_currentDirection)));

        while (true)
        {
            // Example: speed 10 at deltaTime 0.016 gives a step of 0.16 units this frame.
            Vector2 pos = directionVector * m_moveSpeed * Time.deltaTime;

            Vector2 start = m_transform.position;

            if (MDirection.IsHorizontal(m_currentDirection) == true)
                start.y += m_visualObject.transform.localPosition.y - 1;

            start += pos;
            // The probe is a 1x1 cell placed where the piece will be after this step.
            Vector2 end = start + Vector2.one;

            Vector2 margin = Vector2.zero;

            float gab = 0.05f;

            // Narrows the box by 0.05 on each side across the direction of travel.
            if (MDirection.IsHorizontal(m_currentDirection) == true)
            {
                margin = new Vector2(0, gab);
            }
            else if (MDirection.IsVertical(m_currentDirection) == true)
            {
                margin = new Vector2(gab, 0f);
            }

            start += margin;
            end -= margin;

            // Keeps only the leading half of the cell. Moving right from x = 3, the box spans 3.5
            // to 4.
            if (directionVector.x > 0)
                start.x += 0.5f;
            else if (directionVector.x < 0)
                end.x -= 0.5f;
            else if (directionVector.y > 0)
                start.y += 0.5f;
            else if (directionVector.y < 0)
                end.y -= 0.5f;

            // Any collider on these layers stops the saliva, but only Player-tagged ones take
            // damage.
            Collider2D[] colliders = Physics2D.OverlapAreaAll(start, end, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Character);

            if (colliders.Length > 0)
            {
                foreach (var col in colliders)
                {
                    if (col.CompareTag("Player") == true)
                    {
                        col.GetComponentInParent<MPlayer>().OnDamage(m_attack);
                    }
                }

                PlayAnimation("Dead", OnFinishiArrive);
                yield break;
            }

            // The move happens only after a clear probe, so the piece stops before it overlaps
            // what it hit.
            m_transform.Translate(pos);
            yield return null;
        }
    }

    private void OnFinishiArrive()
    {
        // Undoes the rotation that PushMove applied, so the reused piece starts upright.
        m_visualObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
        Recycle();
    }
}
