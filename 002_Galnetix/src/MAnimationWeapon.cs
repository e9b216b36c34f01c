/*
 * Plays weapon Animator states from their start and calls a callback either after the clip's
 * length or after an explicit time. PlayAnimation picks between the two MotionCompleteDelegate
 * overloads and keeps the running one in m_lastIEnumerator, so a later call can cancel it.
 * SetVisible toggles the base visual object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MAnimationWeapon : MWeapon
{
    public AnimationClip[] m_clips;
    public Animator m_animator;

    private IEnumerator m_lastIEnumerator;
    public delegate void OnMotionCompleteDelegate();
    private OnMotionCompleteDelegate m_onCompleteDeleagte;
    private Dictionary<int, float> m_clipTime = new Dictionary<int, float>();

    void Awake()
    {
        foreach (AnimationClip clip in m_clips)
        {
            m_clipTime.Add(Animator.StringToHash(clip.name), clip.length);
        }
    }

    private IEnumerator MotionCompleteDelegate(int clipNameHash, OnMotionCompleteDelegate onCompleteDelegate)
    {
        if (m_clips.Length == 0)
        {
            Debug.Log("애니메이션블럭에 애니메이션 클립이 없다.");
            yield break;
        }
        yield return new WaitForSeconds(m_clipTime[clipNameHash]);
        onCompleteDelegate.Invoke();
    }

    private IEnumerator MotionCompleteDelegate(float time, OnMotionCompleteDelegate onCompleteDelegate)
    {
        yield return new WaitForSeconds(time);
        onCompleteDelegate.Invoke();
    }

    public void PlayAnimation(string clipName, OnMotionCompleteDelegate onCompleteDelegate = null, float time = 0)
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
            // A time of 0 means use the clip length. Any other value waits that many seconds; for
            // example, 0.3 calls back after 0.3 s whatever the clip length.
            if (time == 0)
            {
                // The int argument selects the hash overload; passing a float here would pick the
                // timed one instead.
                m_lastIEnumerator = MotionCompleteDelegate(clipNameHash, onCompleteDelegate);
            }
            else
            {
                m_lastIEnumerator = MotionCompleteDelegate(time, onCompleteDelegate);
            }
            StartCoroutine(m_lastIEnumerator);
        }
    }

    public void SetVisible(bool value)
    {
        m_visualObject.SetActive(value);
    }
}
