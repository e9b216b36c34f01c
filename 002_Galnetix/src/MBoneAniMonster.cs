/*
 * Plays bone-animation clips on a monster and scales the frame rate of its four move clips with
 * movement speed. PlayAnimation ignores unknown names, starts the clip and waits either the clip
 * length or a given time before calling back, cancelling any earlier wait. Start gathers the move
 * states into a list, and SetMoveAnimationSpeed sets their fps from the Move_back frame count
 * times the speed. Visibility and tint go to the skinned renderer and the bone animation.
 */
using UnityEngine;
using SmoothMoves;
using System.Collections;
using System.Collections.Generic;
using PririRix;

// Monster
public class MBoneAniMonster : MMonster {

    public BoneAnimation m_boneAni;
    public SkinnedMeshRenderer m_renderer;
    private IEnumerator m_lastIEnumerator;

	void Start () {
        AddMoveAniClip(m_moveAnimationStateSMList, m_boneAni);
    }

    /// <summary>
    /// Only the presence of Move_back is checked; the other three names are then read by indexer.
    /// </summary>
    private void AddMoveAniClip(List<AnimationStateSM> list, BoneAnimation boneAnimation)
    {
        list.Clear();
        if (boneAnimation.AnimationClipExists("Move_back"))
        {
            list.Add(boneAnimation["Move_back"]);
            list.Add(boneAnimation["Move_front"]);
            list.Add(boneAnimation["Move_left"]);
            list.Add(boneAnimation["Move_right"]);
        }
    }

    public override void PlayAnimation(string clipName, OnMotionCompleteDelegate onMotionCompleteDelegate = null, float time = 0)
    {
        if (!m_boneAni.AnimationClipExists(clipName))
        {
            // An unknown clip returns before touching the pending wait, so an earlier callback
            // still fires.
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
        OnChangeVisibleDelegate(value);
    }

    public override void SetColor(Color color)
    {
        m_boneAni.SetMeshColor(color);
    }

    private float _moveAnimationFPS = 0;
    /// <summary>
    /// The base frame rate is the Move_back clip's total frame count, cached once it is non-zero;
    /// without that clip it stays 0.
    /// </summary>
    public float m_moveAnimationFPS
    {
        get
        {
            if (_moveAnimationFPS == 0 && m_boneAni.AnimationClipExists("Move_back"))
            {
                _moveAnimationFPS = m_boneAni["Move_back"].totalFrames;
            }
            return _moveAnimationFPS;
        }
    }

    private List<AnimationStateSM> m_moveAnimationStateSMList = new List<AnimationStateSM>();
    private float _moveAniFPS = 60;
    protected override void SetMoveAnimationSpeed(float moveSpeed)
    {
        // For example, 30 frames at move speed 1.5 gives 45 fps on every move state. An unchanged
        // result skips the loop.
        float moveAniFPS = m_moveAnimationFPS * moveSpeed;
        if (_moveAniFPS == moveAniFPS)
        {
            return;
        }
        _moveAniFPS = moveAniFPS;
        for (int i = 0; i < m_moveAnimationStateSMList.Count; i++)
        {
            m_moveAnimationStateSMList[i].fps = moveAniFPS;
        }
    }
}
