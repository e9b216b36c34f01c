/*
 * Plays a named bone-animation clip on an object and, if a callback is given, calls it after the
 * clip's length, cancelling any wait left from the previous call. Unknown clips are logged and
 * ignored. SetColor tints the animated mesh.
 */
using UnityEngine;
using SmoothMoves;
using System.Collections;
using System.Collections.Generic;

public class MBoneAniObject : MObject {
    public BoneAnimation m_boneAni;
    public SkinnedMeshRenderer m_renderer;
    public delegate void OnCompleteDelegate();
    private OnCompleteDelegate m_onCompleteDeleagte;
    private IEnumerator m_lastIEnumerator;

    public void PlayAnimation(string clipName, OnCompleteDelegate onCompleteDelegate)
    {
        if (!m_boneAni.AnimationClipExists(clipName))
        {
            Debug.Log("없는 모션입니다. : " + clipName);
            return;
        }
        m_boneAni.Play(clipName);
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
            m_lastIEnumerator = AnimationCompleteDelegate(clipName, onCompleteDelegate);
            StartCoroutine(m_lastIEnumerator);
        }
    }

    private IEnumerator AnimationCompleteDelegate(string clipName, OnCompleteDelegate onCompleteDelegate)
    {
        // The length is read as soon as StartCoroutine runs this body up to its first yield, so it
        // reflects the clip at play time.
        AnimationStateSM anim = m_boneAni[clipName];
        yield return new WaitForSeconds(anim.length);
        onCompleteDelegate.Invoke();
    }

    public override void SetColor(Color color)
    {
        m_boneAni.SetMeshColor(color);
    }
}
