/*
 * Pooled trail effect that flies from a board object's on-screen spot. MoveFrom hides the burst,
 * starts the trail emitter at the object's UI position and plays a two-step tween chain. When the
 * chain ends, OnFinishMove swaps the trail for the burst and hands the object back through the
 * recycle delegate, which must be set before MoveFrom.
 */
using UnityEngine;

public class LucciParticle : MonoBehaviour 
{
    private int m_id;
    public GameObject m_moveParticle;
    public GameObject m_bombParticle;
    public OnRecycleDelegate m_onRecycleDeleagte;

    public ParticleEmitter m_moveEmit;
    public GameObject m_bombChild;

    
    public delegate void OnRecycleDelegate(LucciParticle lucciParticle);
    public void SetRecycleDelegate(OnRecycleDelegate onRecycleDelegate)
    {
        m_onRecycleDeleagte = onRecycleDelegate;
    }

    public void MoveFrom(MSpace space)
    {
        SetActiveBomb(false);

        Vector3 position = Vector3.zero;
        // Units are offset half a tile up and blocks half a tile right and up before conversion.
        // Items use their position as it is, and any other space type leaves the particle at the
        // zero vector.
        if (space is MUnit)
        {
            position = MGameManager.Instance.GetUIPosition(space.m_visualObejctTransform.position + new Vector3(0.0f, 0.5f, 0.0f));
        }
        else if (space is MBlock)
        {
            position = MGameManager.Instance.GetUIPosition(space.m_visualObejctTransform.position + new Vector3(0.5f, 0.5f, 0.0f));
        }
        else if (space is MItem)
        {
            position = MGameManager.Instance.GetUIPosition(space.m_visualObejctTransform.position);
        }


        position.z = 0.0f;
        m_moveParticle.transform.position = position;
        SetActiveMove(true);

        // The relative flag makes this step lift the trail 80 units up from its start over 0.25 s.
        GoTweenConfig goTweenConfig = new GoTweenConfig()
            .position(new Vector3(0.0f, 080.0f, 0.0f), true)
            .setEaseType(GoEaseType.Linear);

        // Fixed at the zero vector, so the second step always ends at world position (0, 0).
        Vector3 targetPosition = Vector3.zero;

        GoTweenConfig gotweenConfig2 = new GoTweenConfig()
           .position(new Vector3(targetPosition.x, targetPosition.y, 0.0f))
           .setEaseType(GoEaseType.SineIn)
           .onComplete(OnFinishMove);

        //기존 0.75f에서  0.25 , 0.35 바꿈  파티클 수정으로 인한 
        GoTween tween1 = new GoTween(m_moveParticle.transform, 0.25f, goTweenConfig);
        GoTween tween2 = new GoTween(m_moveParticle.transform, 0.35f, gotweenConfig2);
        GoTweenChain chain = new GoTweenChain();

        chain.append(tween1);
        chain.append(tween2);
        chain.play();

    }


    /// <summary>
    /// ReturnToPool runs in the same call that turns the burst on, so the pool gets the object back
    /// while the burst is still visible; the next MoveFrom hides it.
    /// </summary>
    private void OnFinishMove(AbstractGoTween o = null)
    {
        m_bombParticle.transform.position = m_moveParticle.transform.position;

        SetActiveBomb(true);
        SetActiveMove(false);

        ReturnToPool();
    }

    // ----- 상태 변환 -----

    // 무브 이펙트 끄고 키기 
    private void SetActiveMove(bool value)
    {
        m_moveEmit.emit = value;
    }

    // 폭파 스프라이트 켜고 끄기 
    private void SetActiveBomb(bool value)
    {
        m_bombChild.SetActive(value);
        m_bombParticle.SetActive(value);
    }

    // Hands this effect back to the pool once it has finished.
    private void ReturnToPool()
    {
        // Throws if SetRecycleDelegate was never called.
        m_onRecycleDeleagte(this);
    }


}//end class
