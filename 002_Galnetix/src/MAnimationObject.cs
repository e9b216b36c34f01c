/*
 * Plays Animator states on an object, optionally from a time offset into the clip, and calls a
 * callback after the clip's full length. Clip lengths come from a hash-keyed table built in Awake.
 * The offset overload turns seconds into Animator normalized time, and the overload without an
 * offset forwards with 0. SetColor tints every child sprite renderer, found once and cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MAnimationObject : MObject
{
    public AnimationClip[] m_clips;
    public Animator m_animator;
    public delegate void OnCompleteDelegate();
    private OnCompleteDelegate m_onCompleteDeleagte;
    private IEnumerator m_lastIEnumerator;
    private Dictionary<int, float> m_clipTime = new Dictionary<int, float>();
    private SpriteRenderer[] _spriteRenderers;
    private SpriteRenderer[] m_spriteRenderers
    {
        get
        {
            if (_spriteRenderers == null)
            {
                _spriteRenderers = m_transform.GetComponentsInChildren<SpriteRenderer>();
            }
            return _spriteRenderers;
        }
    }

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
        yield return new WaitForSeconds(m_clipTime[clipNameHash]);
        onCompleteDelegate.Invoke();
    }

    public void PlayAnimation(string clipName, OnCompleteDelegate onCompleteDelegate = null)
    {
        PlayAnimation(clipName, 0, onCompleteDelegate);
    }

    public void PlayAnimation(string clipName, float startOffset, OnCompleteDelegate onCompleteDelegate = null)
    {
        int clipNameHash = Animator.StringToHash(clipName);
        // Converts seconds to normalized time: a 0.5 s offset into a 2 s clip gives 0.25. The
        // lookup throws for a name not in m_clips, before anything plays.
        float normalizedTime = startOffset / m_clipTime[clipNameHash];
        m_animator.Play(clipNameHash, 0, normalizedTime);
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
            // The callback still waits the whole clip length, not only the part left after
            // startOffset.
            m_lastIEnumerator = AnimationCompleteDelegate(clipNameHash, onCompleteDelegate);
            StartCoroutine(m_lastIEnumerator);
        }
    }

    public override void SetColor(Color color)
    {
        for (int i = 0; i < m_spriteRenderers.Length; i++)
        {
            m_spriteRenderers[i].color = color;
        }
    }
}
