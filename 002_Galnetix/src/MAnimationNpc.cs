/*
 * Gives an NPC Animator playback with an optional completion callback, timed by waiting the clip's
 * length in seconds. Awake maps each clip-name hash to its length, and PlayAnimation plays the
 * state and replaces any pending wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

public class MAnimationNpc : MNpc
{
    public AnimationClip[] m_clips;
    public Animator m_animator;

    public delegate void OnCompleteDelegate();
    private OnCompleteDelegate m_onCompleteDeleagte;

    private IEnumerator m_lastIEnumerator;
    private Dictionary<int, float> m_clipTime = new Dictionary<int, float>();

    void Awake()
    {
        foreach (AnimationClip clip in m_clips)
        {
            m_clipTime.Add(Animator.StringToHash(clip.name), clip.length);
        }
    }

    private IEnumerator AnimationCompleteDelegate(int clipNameHash, OnCompleteDelegate onCompleteDelegate)
    {
        if (m_clips.Length == 0)
        {
            Debug.Log("애니메이션블럭에 애니메이션 클립이 없다.");
            yield break;
        }
        // The lookup uses the same hash PlayAnimation computed, so a name missing from m_clips
        // throws KeyNotFoundException here.
        yield return new WaitForSeconds(m_clipTime[clipNameHash]);
        onCompleteDelegate.Invoke();
    }

    public void PlayAnimation(string clipName, OnCompleteDelegate onCompleteDelegate = null)
    {
        int clipNameHash = Animator.StringToHash(clipName);
        m_animator.Play(clipNameHash);
        if (m_lastIEnumerator != null)
        {
            StopCoroutine(m_lastIEnumerator);
        }
        // With no callback the old wait is still cancelled and nothing new starts, so
        // m_lastIEnumerator is cleared.
        if (onCompleteDelegate == null)
        {
            m_lastIEnumerator = null;
        }
        else
        {
            m_lastIEnumerator = AnimationCompleteDelegate(clipNameHash, onCompleteDelegate);
            StartCoroutine(m_lastIEnumerator);
        }
    }
}
