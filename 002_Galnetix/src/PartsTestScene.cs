/*
 * Test scene driver for an MPlayer. Buttons equip or remove head and body parts by typed id, cycle
 * four walk motions, and run a batch check over fixed id ranges. Part changes go through the
 * player's SetPartHead and SetPartsBody coroutines, with id 0 meaning unequip.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PartsTestScene : MonoBehaviour
{
    public MPlayer m_player;

    public InputField m_inputFieldHeadID;
    public InputField m_inputFieldBodyID;

    private int m_currentAniIndex;

    /// <summary>
    /// The batch check covers 50 ids from each base: heads 63001 to 63050 and bodies 66001 to
    /// 66050.
    /// </summary>
    int baseHeadID = 63001;
    int baseBodyID = 66001;

    /// <summary>
    /// PlayNextMotion plays these motions in this order, and GetDirection maps each one to a facing
    /// direction.
    /// </summary>
    MCharacterAnimation.BodyMotion[] m_motions = new MCharacterAnimation.BodyMotion[] 
    {
        MCharacterAnimation.BodyMotion.Move_back, 
        MCharacterAnimation.BodyMotion.Move_front, 
        MCharacterAnimation.BodyMotion.Move_left, 
        MCharacterAnimation.BodyMotion.Move_right
    };

    PririRix.MDirection.Direction GetDirection(MCharacterAnimation.BodyMotion motion)
    {
        switch (motion)
        {
            case MCharacterAnimation.BodyMotion.Move_back:
                return PririRix.MDirection.Direction.Up;
            case MCharacterAnimation.BodyMotion.Move_front:
                return PririRix.MDirection.Direction.Down;
            case MCharacterAnimation.BodyMotion.Move_left:
                return PririRix.MDirection.Direction.Left;
            case MCharacterAnimation.BodyMotion.Move_right:
                return PririRix.MDirection.Direction.Right;
            default:
                return PririRix.MDirection.Direction.None;
        }
    }

    public void PlayNextMotion()
    {
        // The index wraps before use, so after the fourth motion the next call plays Move_back
        // again.
        if (m_currentAniIndex >= m_motions.Length)
        {
            m_currentAniIndex = 0;
        }
        // The facing direction is set before the animation starts.
        m_player.m_currentDirection = GetDirection(m_motions[m_currentAniIndex]);

        m_player.PlayAnimation(m_motions[m_currentAniIndex], () => { });

        m_currentAniIndex++;
    }

    public void AllCheckParts()
    {
        StartCoroutine(AllCheck());
    }

    IEnumerator AllCheck()
    {

        for (int i = 0; i < 50; i++)
        {

            int id = baseHeadID + i;
            // Yielding on the nested coroutine waits for SetPartHead to complete before the bounds
            // are read.
            yield return StartCoroutine(m_player.SetPartHead(id));
            var len = m_player.m_boneAni_character.m_headParts.m_boneAnimation.mRenderer.bounds.extents;

            // A non-zero z extent is logged as an error naming the id, and the check carries on.
            if (len.z != 0)
            {
                Debug.LogError(id + " 가 잘못되었습니다.");
            }

            // The part is then removed, equipped again and rechecked. It is removed again at the
            // end, so the next id starts from an empty head.
            yield return StartCoroutine(m_player.SetPartHead(0));
            yield return StartCoroutine(m_player.SetPartHead(id));

            var len2 = m_player.m_boneAni_character.m_headParts.m_boneAnimation.mRenderer.bounds.extents;
            if (len2.z != 0)
            {
                Debug.LogError(id + " 가 잘못되었습니다.");
            }
            yield return StartCoroutine(m_player.SetPartHead(0));
        }

        for (int i = 0; i < 50; i++)
        { 
            int id = baseBodyID + i;
            yield return StartCoroutine(m_player.SetPartsBody(id));

            var len2 = m_player.m_boneAni_character.m_bodyParts.m_boneAnimation.mRenderer.bounds.extents;
            if (len2.z != 0)
            {
                Debug.LogError(id + " 가 잘못되었습니다.");
            }

            // Bodies go through the same remove, re-equip and recheck sequence as heads.
            yield return StartCoroutine(m_player.SetPartsBody(0));
            yield return StartCoroutine(m_player.SetPartsBody(id));

            if (m_player.m_boneAni_character.m_bodyParts.m_boneAnimation.mRenderer.bounds.extents.z != 0)
            {
                Debug.LogError(id + " 가 잘못되었습니다.");
            }

            yield return StartCoroutine(m_player.SetPartsBody(0));
            
        }
    }

    public void EquepeHead()
    {
        // Convert.ToInt32 throws FormatException on empty or non-numeric text, and nothing is
        // equipped in that case.
        int id = System.Convert.ToInt32(m_inputFieldHeadID.text);
        Debug.Log("EquepeHead : " + id);
        StartCoroutine(m_player.SetPartHead(id));
    }

    public void UnEquepeHead()
    {
        Debug.Log("UnEquepeHead");
        StartCoroutine(m_player.SetPartHead(0));
    }

    public void EquepeBody()
    {
        int id = System.Convert.ToInt32(m_inputFieldBodyID.text);
        Debug.Log("EquepeBody : " + id);
        StartCoroutine(m_player.SetPartsBody(id));
    }

    public void UnEquepeBody()
    {
        Debug.Log("UnEquepeBody");
        StartCoroutine(m_player.SetPartsBody(0));
    }
}
