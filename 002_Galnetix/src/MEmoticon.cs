/*
 * Shows an emoticon animation over an MSpace, moves it to the space's speech position every frame,
 * and hands it back to MTalkManager's pool when it ends. ShowEmoticon checks the space and
 * attaches the emoticon to it. It then chooses how the animation ends: IDs up to 8 and ID 16 end
 * when their clip finishes, and other IDs end after the given time, or have no end timer when time
 * is 0. PlayAnimation stops the previous completion coroutine, so at most one callback is pending.
 * Awake must fill the clip-length table before any clip-length wait runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MEmoticon : MonoBehaviour
{
    /// <summary>
    /// Callback run when a timed animation finishes; ShowEmoticon always passes Recycle.
    /// </summary>
    public delegate void OnCompleteDelegate();

    /// <summary>
    /// Space being followed; Recycle sets it to null while the object sits in the pool.
    /// </summary>
    private MSpace _space;
    public MSpace m_space
    {
        get
        {
            return _space;
        }
        set
        {
            _space = value;
        }
    }

    public int m_emoticonID;

    Vector3 vec3;

    public AnimationClip[] m_clips;
    public Animator m_animator;

    private OnCompleteDelegate m_onCompleteDeleagte;
    /// <summary>
    /// Maps Animator.StringToHash of each clip name to that clip's length in seconds, so completion
    /// can wait exactly one clip.
    /// </summary>
    private Dictionary<int, float> m_clipTime =new Dictionary<int, float>();

    public void ShowEmoticon(MSpace space, int emoticonID, float time)
    {
        // The ID is stored before the checks below, so it is set even when the call ends in an
        // early recycle.
        m_emoticonID = emoticonID;
        // A dead space gets no emoticon; this pooled instance goes straight back to the pool.
        if (space.m_alive == false)
        {
            Recycle();
            return;
        }

        // A negative ID or time acts as a clear request: MakeEmoticon(space, -1, 0) removes the
        // space's current emoticon and pools this one too.
        if (emoticonID < 0||time < 0)
        {
            if (space.m_emoticon != null)
            {
                space.m_emoticon.Recycle();
            }

            Recycle();
            return;
        }

        if (space.m_emoticon != null && space.m_emoticon != this)
        {
            space.m_emoticon.Recycle();
        }

        m_space = space;
        // Recycles any other emoticon already on the space before taking its place.
        m_space.m_emoticon = this;
        
        // Positioning before activation places the first visible frame at the speech point instead
        // of the pooled object's old spot.
        FollowTarget();
        gameObject.SetActive(true);

        // Example: ID 5 plays "Emo5" and recycles when the clip ends; ID 12 with time 0 plays with
        // no timer; ID 12 with time 3 recycles after 3 seconds.
        if (emoticonID <= 8 || emoticonID == 16)
        {
            PlayAnimation(string.Format("Emo{0}", emoticonID), Recycle);
        }
        else
        {
            if (time == 0)
            {
                PlayAnimation(string.Format("Emo{0}", emoticonID));
            }
            else
            {
                PlayAnimation(string.Format("Emo{0}", emoticonID), Recycle, time);
            }
        }
    }

    /// <summary>
    /// Clears the space's link only if it still points here, so a newer emoticon that replaced this
    /// one stays attached.
    /// </summary>
    public void Recycle()
    {
        gameObject.SetActive(false);

        MScriptManager.Instance.ScriptSpaceEmoticonComplete(this);
        MTalkManager.Instance.RecycleEmoticon(this);

        if (m_space != null && m_space.m_emoticon == this)
        {
            m_space.m_emoticon = null;
        }
        m_space = null;
    }

    void Update()
    {
        FollowTarget();
    }

    void FollowTarget()
    {
        if (m_space == null || m_space.m_alive == false)
        {
            Recycle();
            return;
        }

        // Uses the speech position directly in world space and keeps the current z, so only x and
        // y track the space.
        vec3 = m_space.m_speechPosition;
        vec3.z = transform.position.z;
        transform.position = vec3;
    }
    void Awake()
    {
        foreach (AnimationClip clip in m_clips)
        {
            // Dictionary.Add throws on a duplicate key, so two clips with the same name would stop
            // Awake.
            m_clipTime.Add(Animator.StringToHash(clip.name), clip.length);
        }
    }
    /// <summary>
    /// Pending completion coroutine. It is kept so a new animation can cancel it, which stops a
    /// stale timer from recycling the emoticon during a later showing.
    /// </summary>
    private IEnumerator m_lastIEnumerator;

    /// <summary>
    /// With no callback, no timer starts; with time 0, it waits the clip's stored length; otherwise
    /// it waits time seconds.
    /// </summary>
    public void PlayAnimation(string clipName, OnCompleteDelegate onCompleteDelegate = null, float time = 0)
    {
        int clipNameHash = Animator.StringToHash(clipName);
        m_animator.Play(clipNameHash);

        if (m_lastIEnumerator != null)
            StopCoroutine(m_lastIEnumerator);

        if (onCompleteDelegate == null)
        {
            m_lastIEnumerator = null;
        }
        else
        {
            if (time == 0)
            {
                m_lastIEnumerator = this.MotionCompleteDelegate(clipNameHash, onCompleteDelegate);
            }
            else
            {
                m_lastIEnumerator = this.MotionCompleteDelegate(time, onCompleteDelegate);
            }
            StartCoroutine(m_lastIEnumerator);
        }

    }


    IEnumerator MotionCompleteDelegate(int clipNameHash, OnCompleteDelegate onCompleteDelegate)
    {
        // With no clips configured it logs a message and exits, so the callback never runs.
        if (m_clips.Length == 0)
        {
            Debug.Log("애니메이션블럭에 애니메이션 클립이 없다.");
            yield break;
        }

        // The lookup throws if the played name matches no clip in m_clips.
        yield return new WaitForSeconds(m_clipTime[clipNameHash]);
        onCompleteDelegate();
    }

    /// <summary>
    /// Fixed-duration variant, chosen when a nonzero time is given.
    /// </summary>
    IEnumerator MotionCompleteDelegate(float time, OnCompleteDelegate onCompleteDelegate)
    {
        yield return new WaitForSeconds(time);
        onCompleteDelegate();
    }
}
