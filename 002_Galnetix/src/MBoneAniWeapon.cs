/*
 * Plays bone-animation clips on a weapon and calls a callback after the clip's length or after a
 * given time, replacing any pending wait. Unknown clip names return silently. SetVisible only
 * toggles the skinned renderer.
 */
using UnityEngine;
using SmoothMoves;
using System.Collections;
using System.Collections.Generic;

public class MBoneAniWeapon : MWeapon
{
    public BoneAnimation m_boneAni;
    public SkinnedMeshRenderer m_renderer;
    public delegate void OnMotionCompleteDelegate();
    private OnMotionCompleteDelegate m_onMotionCompleteDeleagte;
    private IEnumerator m_lastIEnumerator;

    public void PlayAnimation(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate = null, float time = 0)
    {
        if (!m_boneAni.AnimationClipExists(clipName))
        {
            return;
        }
        m_boneAni.Play(clipName);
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
            // A time of 0 selects the clip-length wait; a non-zero time waits that many seconds
            // instead.
            if (time == 0)
            {
                m_lastIEnumerator = MotionCompleteDelegate(clipName, onMotionCompleteDelegate);
            }
            else
            {
                m_lastIEnumerator = MotionCompleteDelegate(time, onMotionCompleteDelegate);
            }
            StartCoroutine(m_lastIEnumerator);
        }
    }

    private IEnumerator MotionCompleteDelegate(float time, OnMotionCompleteDelegate onMotionCompleteDelegate)
    {
        yield return new WaitForSeconds(time);
        onMotionCompleteDelegate.Invoke();
    }

    /// <summary>
    /// Public, so another behaviour can run it as its own coroutine. That run is not kept in
    /// m_lastIEnumerator, so PlayAnimation cannot stop it.
    /// </summary>
    public IEnumerator MotionCompleteDelegate(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate)
    {
        AnimationStateSM anim = m_boneAni[clipName];
        yield return new WaitForSeconds(anim.length);
        onMotionCompleteDelegate();
    }

    public void SetVisible(bool value)
    {
        m_renderer.enabled = value;
    }
}
