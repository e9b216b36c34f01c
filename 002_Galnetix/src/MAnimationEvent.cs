/*
 * Base for objects driven by animation events. OnStartAni and OnEndAni are the public entry
 * points, and they forward to the virtual StartAni and EndAni that subclasses override; the base
 * versions only log. Start caches the Animator and logs when it is missing.
 */
using UnityEngine;
using System;

public class MAnimationEvent : MonoBehaviour 
{
    public enum ClipName
    {
        Action,
        Idle,
        Shot,
        Dead
    }

    
    private Transform _transform;
    /// <summary>
    /// Looks up transform on first access and reuses the cached reference afterwards.
    /// </summary>
    public Transform m_transform{get { if (_transform == null) _transform = transform; return _transform;}}

    
    private Animator m_animator;

    public void EndString(string name)
    {
    }


    public void Start()
    {
        m_animator = GetComponent<Animator>();
        // With no Animator the component stays active; the early return only ends Start.
        if (m_animator == null)
        {
            Debug.Log("Can't Animation : Animator == null");
            return;
        }
    }

    public void OnEndAni(ClipName clipName)
    {
        EndAni(clipName);
    }

    // 모션이 시작했을때의 이벤트 
    public void OnStartAni(ClipName clipName)
    {
        StartAni(clipName);
    }


    public virtual void EndAni(ClipName clipName)
    {
        Debug.Log("EndAni virtual");
        switch (clipName)
        {
            case ClipName.Idle:
                break;

            case ClipName.Action:
                break;
        }

    }

    // 모션이 시작했을때 
    public virtual void StartAni(ClipName clipName)
    {
        Debug.Log("StartAni virtual");
        switch (clipName)
        {
            case ClipName.Idle:
                break;

            case ClipName.Action:
                break;
        }
    }
}
