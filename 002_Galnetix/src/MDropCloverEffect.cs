/*
 * Clover drop effect: SetPosition places and shows it, and the end event of its Action clip hides
 * it and returns it to MCloverMode's pool.
 */
using UnityEngine;

public class MDropCloverEffect : MAnimationEvent 
{
    public override void EndAni(MAnimationEvent.ClipName clipName)
    {
        switch(clipName)
        {
            case ClipName.Action :
                OnEndUsed();
                break;
        }
    }


    public override void StartAni(MAnimationEvent.ClipName clipName)
    {
    }


    private void OnEndUsed()
    {
        gameObject.SetActive(false);
        MCloverMode.Instance.RecycleDropCloverEffect(this);
    
    }


    public void SetPosition(Vector3 position)
    {
        // Depth grows with y, ten units per world unit, so y = 2 sits at Depth_Effect + 20.
        position.z = MSettings.Depth_Effect + (position.y * 10.0f);
        m_transform.position = position;

        gameObject.SetActive(true);
    }
}
