/*
 * Plays tile Animator states and keeps a single pending completion callback in
 * m_onCompleteDeleagte. Start maps clip-name hashes to lengths, and PlayAnimation restarts the
 * state from its beginning and replaces the running wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MAnimationTile : MTile
{
    public AnimationClip[] m_clips;
    public Animator m_animator;

    public delegate void OnCompleteDelegate();
    private OnCompleteDelegate m_onCompleteDeleagte;

    private IEnumerator m_lastIEnumerator;
    private Dictionary<int, float> m_clipTime = new Dictionary<int, float>();

    void Start()
    {
        foreach (AnimationClip clip in m_clips)
        {
            m_clipTime.Add(Animator.StringToHash(clip.name), clip.length);
        }
    }

    private IEnumerator AnimationCompleteDelegate(int clipNameHash, OnCompleteDelegate onCompleteDelegate)
    {
        // When a new wait replaces an unfinished one, the earlier callback is still stored here,
        // so it fires first, at once; the new callback then takes its place.
        if (m_onCompleteDeleagte != null)
        {
            m_onCompleteDeleagte();
        }
        m_onCompleteDeleagte = onCompleteDelegate;
        if (m_clips.Length == 0)
        {
            Debug.Log("애니메이션블럭에 애니메이션 클립이 없다.");
            yield break;
        }
        yield return new WaitForSeconds(m_clipTime[clipNameHash]);
        // Cleared after firing so the next coroutine does not call it a second time.
        m_onCompleteDeleagte();
        m_onCompleteDeleagte = null;
    }

    public void PlayAnimation(string clipName, OnCompleteDelegate onCompleteDelegate = null)
    {
        int clipNameHash = Animator.StringToHash(clipName);
        m_animator.Play(clipNameHash, 0, 0);
        if (m_lastIEnumerator != null)
        {
            StopCoroutine(m_lastIEnumerator);
        }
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
