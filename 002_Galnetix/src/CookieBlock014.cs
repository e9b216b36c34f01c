/*
 * Plays the Action animation when a player enters the block's action area; any other object is
 * ignored.
 */
using UnityEngine;

public class CookieBlock014 : MAnimationBlock
{
    public BoxCollider2D m_actionCollider;

    public override void OnEnterAction(UnityEngine.Object obj)
    {
        if( obj is MPlayer )
        {
            PlayAnimation("Action", null);
        }
    }
}
