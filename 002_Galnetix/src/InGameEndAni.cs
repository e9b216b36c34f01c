/*
 * Spawns an end-of-stage effect under the game UI and, after a fixed 1.5 second delay, fires the
 * caller's callback once. SetClear plays a sound and spawns the mission clear effect. SetResult
 * picks a prefab and clip from the game result. Both store the callback, which FinishAni
 * (scheduled by Invoke) calls and then clears. SetVisible works only after one of them has spawned
 * the effect.
 */
using UnityEngine;
using SmoothMoves;

//---------------------------------------------------------------
// ----- 인게임 클리어 Ani  ----- 리괄라,Ani 합침 
//---------------------------------------------------------------
public class InGameEndAni : MonoBehaviour
{

    // ----- Delegate -----
    public delegate void OnFinishAni();
    /// <summary>
    /// Replaced by each SetClear or SetResult call and cleared by FinishAni, so a stored callback
    /// runs at most once.
    /// </summary>
    public OnFinishAni m_onFinishAni;    

    private GameObject m_effectGameObject;
    private BoneAnimation m_effectAnimation;


    /// <summary>
    /// m_effectGameObject is null until SetClear or SetResult has run, so calling this first
    /// throws.
    /// </summary>
    public void SetVisible(bool value)
    {
        m_effectGameObject.SetActive(value);
        
    }



    public void SetClear(OnFinishAni onFinishAni)
    {
        SoundManager.Instance.PlaySound("ef_019");   // 성공 
        m_onFinishAni = onFinishAni;
        Vector3 effectPost = new Vector3(8.0f, 5.0f, 0.0f);
        // SetParent with false keeps local values, so (8, 5, 0) ends up as the offset from the UI
        // parent rather than as a world position.
        m_effectGameObject = (GameObject)Instantiate(Resources.Load("MPrefab/Effect/MissionClear"), effectPost, Quaternion.identity);
        m_effectGameObject.transform.SetParent(GameUIManager.Instance.m_transform, false);
        m_effectAnimation = m_effectGameObject.GetComponent<BoneAnimation>();

        // Invoke finds the method by name, so renaming FinishAni stops the callback without a
        // compile error.
        Invoke("FinishAni", 1.5f);
    }

    // ----- 결과 값 셋팅 -----
    public void SetResult(protocolib.GameResult result, OnFinishAni onFinishAni)
    {
        m_onFinishAni = onFinishAni;
        Vector3 effectPost = new Vector3(8.0f, 5.0f, 0.0f);

        // DRAW and LOSE share one prefab and differ only in the clip they play. A result outside
        // these three cases spawns nothing but still schedules the callback.
        switch (result)
        {
            case protocolib.GameResult.WIN:
                m_effectGameObject = (GameObject)Instantiate(Resources.Load("MPrefab/Effect/InGameEndAni_Win"), effectPost, Quaternion.identity);
                m_effectGameObject.transform.SetParent(GameUIManager.Instance.m_smoothMoveCamera, false);
                m_effectAnimation = m_effectGameObject.GetComponent<BoneAnimation>();
                break;


            case protocolib.GameResult.DRAW:

                m_effectGameObject = (GameObject)Instantiate(Resources.Load("MPrefab/Effect/InGameEndAni_noWin"), effectPost, Quaternion.identity);
                m_effectAnimation = m_effectGameObject.GetComponent<BoneAnimation>();
                m_effectGameObject.transform.SetParent(GameUIManager.Instance.m_smoothMoveCamera, false);
                m_effectAnimation.Play("draw");
                break;

            case protocolib.GameResult.LOSE:
                m_effectGameObject = (GameObject)Instantiate(Resources.Load("MPrefab/Effect/InGameEndAni_noWin"), effectPost, Quaternion.identity);
                m_effectAnimation = m_effectGameObject.GetComponent<BoneAnimation>();
                m_effectGameObject.transform.SetParent(GameUIManager.Instance.m_smoothMoveCamera, false);
                m_effectAnimation.Play("lose");
                break;
        }

        Invoke("FinishAni", 1.5f);
    }

    private void FinishAni()
    {
        if (m_onFinishAni != null)
            m_onFinishAni();

        m_onFinishAni = null;
    }
}
