/*
 * Pooled effect that tags a board object with a quest category and id. It then either recycles at
 * once through MoveFromNot or, through MoveFrom, flies a trail from the object's on-screen spot to
 * the quest panel. The flight is a two-step tween chain whose end switches the trail for a burst
 * and hands the object back through the recycle delegate, which must be set first.
 */
using UnityEngine;

public class QuestParticle : MonoBehaviour 
{
    /// <summary>
    /// Overwritten by Check_Quest on every move, so they describe the object of the latest call.
    /// </summary>
    private GalvaTor.Data.Quest.Type m_type;
    private int m_id;
    public GameObject m_moveParticle;
    public GameObject m_bombParticle;
    public OnRecycleDelegate m_onRecycleDeleagte;

    public ParticleEmitter m_moveEmit;
    public GameObject m_bombChild;

    
    public delegate void OnRecycleDelegate(QuestParticle questParticle);
    public void SetRecycleDelegate(OnRecycleDelegate onRecycleDelegate)
    {
        m_onRecycleDeleagte = onRecycleDelegate;
    }

    /// <summary>
    /// Classifies and recycles without showing anything.
    /// </summary>
    public void MoveFromNot(MSpace space)
    {
        Check_Quest(space, ref m_type, ref m_id);
        ReturnToPool();
    }

    public void MoveFrom(MSpace space)
    {

        SetActiveBomb(false);

        Check_Quest(space, ref m_type, ref m_id);

        
        Vector3 position = Vector3.zero;

        // Units also spawn a separate Dm01 effect at their world position. Unlike blocks and
        // objects, they are offset only half a tile up.
        if (space is MUnit)
        {
              Transform body = Instantiate(ObjectManager.Instance.GetResource("MPrefab/Effect/Dm01"), Vector3.zero, Quaternion.identity).transform;
              body.transform.position = space.m_visualObejctTransform.position;
             position = MGameManager.Instance.GetUIPosition(space.m_visualObejctTransform.position + new Vector3(0.0f, 0.5f, 0.0f));
        }
        else if (space is MObject)
        {

            position = MGameManager.Instance.GetUIPosition(space.m_visualObejctTransform.position + new Vector3(0.5f, 0.5f, 0.0f));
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

        // Relative move: lifts the trail 80 units over 0.25 s before the eased 0.35 s step to the
        // panel.
        GoTweenConfig goTweenConfig = new GoTweenConfig()
            .position(new Vector3(0.0f,080.0f, 0.0f), true)
            .setEaseType(GoEaseType.Linear);

        // Read once when the flight starts; the second tween heads to this point even if the quest
        // panel moves.
        Vector3 targetPosition = GameUIManager.Instance.GetQuestPosition();

        GoTweenConfig gotweenConfig2 = new GoTweenConfig()
           .position(new Vector3(targetPosition.x, targetPosition.y, 0.0f))
           .setEaseType(GoEaseType.SineIn)
           .onComplete(OnFinishMove);

        //기존 0.75f에서  0.25 , 0.35 바꿈  파티클 수정으로 인한 
        GoTween tween1 = new GoTween(m_moveParticle.transform, 0.25f , goTweenConfig);
        GoTween tween2 = new GoTween(m_moveParticle.transform, 0.35f , gotweenConfig2);
        GoTweenChain chain = new GoTweenChain();

        chain.append(tween1);
        chain.append(tween2);
        chain.play();
    
    }


    /// <summary>
    /// Recycles in the same call that shows the burst; the next MoveFrom hides it again.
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



    public void Check_Quest(MSpace space, ref GalvaTor.Data.Quest.Type types, ref int id)
    {
        // The id comes from the space whatever its type.
        id = space.m_id;

        // The first match wins, so a space passing several checks gets the earliest category;
        // anything unmatched gets Max.
        if (space is MMonster)
        {
            types = GalvaTor.Data.Quest.Type.Monster_Kill;
        }
        else if (space is MBlock)
        {
            types = GalvaTor.Data.Quest.Type.Block_Broken;
        }
        else if (space is MObject)
        {
            types = GalvaTor.Data.Quest.Type.Object_Action;
        }
        else if (space is MItem)
        {
            types = GalvaTor.Data.Quest.Type.Item_Get;
        }
        else if (space is MBoss)
        {
            types = GalvaTor.Data.Quest.Type.Boss_Kill;
        }
        else
        {
            types = GalvaTor.Data.Quest.Type.Max;
        }
    }


}//end class
