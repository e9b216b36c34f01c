/*
 * Opens once per Action: it plays a sound and an animation, and when the animation ends it
 * disables all door colliders, refreshes the map marking of its space and reports completion.
 */
using UnityEngine;

public class CookieObject039 : MAnimationObject
{
    public GameObject[] m_doorColliders;

    public override void Action()
    {
        SoundManager.Instance.PlaySound("event_ef_014");
        PlayAnimation("Action", OnFinishAction);
    }

    private void OnFinishAction()
    {
        MMapManager.Instance.MarkSpace(this, m_position, false);
        for (int i = 0; i < m_doorColliders.Length; ++i)
        {
            m_doorColliders[i].SetActive(false);
        }
        SetColliderType();
        MMapManager.Instance.MarkSpace(this, m_position, true);

        MScriptManager.Instance.ScriptSpaceActionComplete(this);
    }
}
