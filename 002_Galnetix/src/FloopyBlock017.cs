/*
 * Plays Action when a player enters its action area; ResetVisualObject returns the visual to a
 * fixed local offset.
 */
using UnityEngine;

public class FloopyBlock017 : MAnimationBlock
{
    public BoxCollider2D m_actionCollider;

    public override void OnEnterAction(UnityEngine.Object obj)
    {
        if( obj is MPlayer )
        {
            PlayAnimation("Action", null);
        }
    }

    public override void ResetVisualObject()
    {
        m_visualObject.transform.localPosition = new Vector3(-0.4590608f, 1.428189f, 0);
    }

}
