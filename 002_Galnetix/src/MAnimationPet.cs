/*
 * Drives a pet's Animator and reports completion through the base class's OnMotionCompleteDelegate
 * once the clip's length has elapsed. Awake caches the sprite renderers and maps clip-name hashes
 * to lengths. PlayAnimation starts the state and replaces any pending wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MAnimationPet : MPet
{
    public AnimationClip[] m_clips;
    public Animator m_animator;

    private IEnumerator m_lastIEnumerator;
    private Dictionary<int, float> m_clipTime = new Dictionary<int, float>();

    void Awake()
    {
        // Passing true collects renderers under currently inactive children as well.
        m_spriteRenderers = m_transform.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (AnimationClip clip in m_clips)
        {
            m_clipTime.Add(Animator.StringToHash(clip.name), clip.length);
        }
    }

    private IEnumerator AnimationCompleteDelegate(int clipNameHash, OnMotionCompleteDelegate onMotionCompleteDelegate)
    {
        if (m_clips.Length == 0)
        {
            Debug.Log("애니메이션블럭에 애니메이션 클립이 없다.");
            yield break;
        }
        yield return new WaitForSeconds(m_clipTime[clipNameHash]);
        onMotionCompleteDelegate.Invoke();
    }

    public override void PlayAnimation(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate, float time = 0)
    {
        int clipNameHash = Animator.StringToHash(clipName);
        // Plays on the default layer. A pending wait from an earlier call is cancelled before a
        // new one may start.
        m_animator.Play(clipNameHash);
        if (m_lastIEnumerator != null)
        {
            StopCoroutine(m_lastIEnumerator);
        }
        if (onMotionCompleteDelegate == null)
        {
            m_lastIEnumerator = null;
        }
        else
        {
            m_lastIEnumerator = AnimationCompleteDelegate(clipNameHash, onMotionCompleteDelegate);
            StartCoroutine(m_lastIEnumerator);
        }
    }
}
