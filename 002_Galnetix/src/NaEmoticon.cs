/*
 * Plays an emoticon animation at a local position and hides the object when it finishes by
 * deactivating it. Awake builds a table of clip lengths keyed by clip-name hash, used when the
 * hide has to wait for a clip to end. ShowEmoticon picks the timing: ids up to 8 and id 16 hide
 * after their clip's length, other ids hide after the given time, and a time of 0 leaves them
 * showing. PlayAnimation stops the previous pending wait, so only the latest callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NaEmoticon : MonoBehaviour
{
    private MPlayer _player;
    public MPlayer m_player{ 
		get{return _player;}
		set{_player = value;}
	}

    public int m_emoticonID;

    private Vector3 vec3;

    public delegate void OnCompleteDelegate();

    // 출력할 장면 클립
    public AnimationClip[] m_clips;

    private Dictionary<int, float> m_clipTime = new Dictionary<int, float>();

    // 현재 재생중인 애니메이터
    public Animator m_animator;

    OnCompleteDelegate m_onCompleteDeleagte;

    IEnumerator m_lastIEnumerator;

    public void ShowEmoticon(MPlayer player , Vector3 local_position , int emoticonID , float time)
    {
        m_emoticonID = emoticonID;
		// A negative id or time hides the emoticon, but m_emoticonID is still updated first.
		if (emoticonID < 0 || time < 0)
        {		
			Recycle ();
			return;
		}
        m_player = player;

        // 최초 출력할 연출 기본 포지션을 지정.
        transform.localPosition = local_position;

        transform.localScale = Vector3.one;


        // Activated before PlayAnimation because Unity cannot start a coroutine on an inactive
        // GameObject. For example, id 12 with time 3 plays "Emo12" and hides after 3 seconds.
        gameObject.SetActive(true);

        if (emoticonID <= 8 || emoticonID == 16)
            PlayAnimation(string.Format("Emo{0}", emoticonID), Recycle);
        else
            if(time == 0)
            PlayAnimation(string.Format("Emo{0}", emoticonID), null);
        else
            PlayAnimation(string.Format("Emo{0}", emoticonID), Recycle , time);
    }

    public void Recycle()
    {
        gameObject.SetActive(false);
    }

	private void Awake()
    {
		foreach (AnimationClip clip in m_clips)
        {
			// Keys match Animator.StringToHash of the state name passed to PlayAnimation, so each
			// "EmoN" needs a clip named "EmoN" in m_clips.
			m_clipTime.Add(Animator.StringToHash(clip.name), clip.length);
		}
	}

    private IEnumerator MotionCompleteDelegate(int clipNameHash, OnCompleteDelegate onCompleteDelegate)
    {
        if (m_clips.Length == 0)
        {
            Debug.Log("애니메이션블럭에 애니메이션 클립이 없다.");
            yield break;
        }

        // The clip's hash must be in m_clipTime or the lookup throws.
        yield return new WaitForSeconds(m_clipTime[clipNameHash]);

        onCompleteDelegate();
    }

    private IEnumerator MotionCompleteDelegate(float time, OnCompleteDelegate onCompleteDelegate)
    {
        yield return new WaitForSeconds(time);

        onCompleteDelegate();
    }

    // 현재 재생중인 애니메이터 에니메이션을 재생해준다.
    public void PlayAnimation(string clipName, OnCompleteDelegate onCompleteDelegate = null , float time = 0)
    {
        var clipNameHash = Animator.StringToHash(clipName);

        // 최초 에니메이션 을 초기화 시키면서 재생 시킨다.
        m_animator.Play(clipNameHash, 0, 0);

        if (m_lastIEnumerator != null)
        {
            StopCoroutine(m_lastIEnumerator);
        }

        if (onCompleteDelegate != null)
        {
            // A time of 0 means waiting for the clip's own length. Any other time overrides that
            // length.
            if(time == 0)
                m_lastIEnumerator = MotionCompleteDelegate(clipNameHash, onCompleteDelegate);
            else
                m_lastIEnumerator = MotionCompleteDelegate(time, onCompleteDelegate);

            StartCoroutine(m_lastIEnumerator);
        }
        else
        {
            m_lastIEnumerator = null;
        }
    }
}
