/*
 * Shows the clover-spend popup. SetUseClover writes the spent amount as a white minus sign
 * followed by a yellow number and stores a callback. EndAni clears the animator's "show" flag and
 * then calls that callback if one is stored. Close closes through the base class with both flags
 * true.
 */
using UnityEngine;
using Galnetix;
using TMPro;

public class UseCloverAnimaion : UIPresenter
{
    public delegate void DelegateEndAni ();

    [TransformPath("CloverCount/Text_Clover")] public TextMeshProUGUI text_UseClover;
    [TransformPath(".")] public Animator cloverAnimator;

    /// <summary>
    /// Filled on first access to m_transform and reused afterwards.
    /// </summary>
    private Transform _transform;
    public Transform m_transform
    {
        get
        {
            if (_transform == null)
                _transform = transform;
            return _transform;
        }
    }

    public bool showAni
    {
        get
        {
            return cloverAnimator.GetBool("show");
        }
        set
        {        
            cloverAnimator.SetBool("show", value);
        }
    }

    DelegateEndAni delegateEndAni;
    /// <summary>
    /// Each call replaces the stored callback, and passing null clears it.
    /// </summary>
    public void SetUseClover(int clover, DelegateEndAni endEvent = null)
    {
        delegateEndAni = endEvent;
        // For clover 3 the label reads a white "-" followed by a yellow "3".
        text_UseClover.text = string.Format("<color=#FFFFFFFF>-</color><color=#FFFF00FF>{0}</color>", clover);
    }

    void EndAni()
    {
        Debug.Log("End Ani");
        // The flag is cleared before the callback runs.
        showAni = false;

        if (delegateEndAni != null)
        {
            delegateEndAni();
        }
    }

    public void Close()
    {
        base.Close(true, true);
    }
}
