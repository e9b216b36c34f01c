/*
 * Plays bone-animation clips on an NPC, with a callback after either the clip length or a given
 * time. It can also attach a glitter effect that follows the NPC's visibility. Unknown clip names
 * are logged and leave the current animation and any pending wait untouched. SetVisible toggles
 * the renderer and the effect, then notifies through the base delegate.
 */
using UnityEngine;
using SmoothMoves;
using System.Collections;
using System.Collections.Generic;
using PririRix;

public class MBoneAniNpc : MNpc
{

    public BoneAnimation m_boneAni;
    public SkinnedMeshRenderer m_renderer;
    private IEnumerator m_lastIEnumerator;
    private GameObject m_glitterParticle;

    public override void PlayAnimation(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate, float time = 0)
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

        if (onMotionCompleteDelegate == null)
        {
            m_lastIEnumerator = null;
        }
        else
        {
            // A time of 0 uses the clip's own length from the bone animation; otherwise the
            // callback waits exactly that many seconds.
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

    public override IEnumerator MotionCompleteDelegate(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate)
    {
        AnimationStateSM anim = m_boneAni[clipName];
        yield return new WaitForSeconds(anim.length);
        onMotionCompleteDelegate();
    }

    protected override void SetVisible(bool value)
    {
        m_renderer.enabled = value;
        if (m_glitterParticle != null)
        {
            m_glitterParticle.SetActive(value);
        }
        OnChangeVisibleDelegate(value);
    }

    public override void MakeGlitterParticle()
    {
        // Loads the prefab through the ObjectManager resource lookup and parents it to the visual
        // object, half a unit up and slightly toward negative z in local space.
        m_glitterParticle = Instantiate(ObjectManager.Instance.GetResource("MPrefab/Effect/ef_glitter"), Vector3.zero, Quaternion.identity);
        m_glitterParticle.transform.parent = m_visualObject.transform;
        m_glitterParticle.transform.localPosition = new Vector3(0, 0.5f, -0.1f);
    }
}
