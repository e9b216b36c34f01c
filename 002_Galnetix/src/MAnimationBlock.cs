/*
 * Plays Animator states on a block and, when a callback is given, calls it once the matching
 * clip's length in seconds has passed, timed by a coroutine. Awake fills a table from clip-name
 * hash to clip length. PlayAnimation starts the state, stops the earlier wait and starts a new
 * one, so only the latest callback can fire. SetColor tints all child sprite renderers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MAnimationBlock : MBlock
{
    public AnimationClip[] m_clips;
    public Animator m_animator;

    public delegate void OnCompleteDelegate();
    private OnCompleteDelegate m_onCompleteDeleagte;

    private IEnumerator m_lastIEnumerator;
    private Dictionary<int, float> m_clipTime = new Dictionary<int, float>();
    private SpriteRenderer[] _spriteRenderers;
    /// <summary>
    /// Looked up on first use and cached, so sprite renderers added as children later are not
    /// tinted.
    /// </summary>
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

    public void PlayAnimation(string clipName, OnCompleteDelegate onCompleteDelegate)
    {
        int clipNameHash = Animator.StringToHash(clipName);
        m_animator.Play(clipNameHash);
        // Stopping the previous wait first means an interrupted animation never reports
        // completion.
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

    public override void SetColor(Color color)
    {
        for (int i = 0; i < m_spriteRenderers.Length; i++)
        {
            m_spriteRenderers[i].color = color;
        }
    }
}
