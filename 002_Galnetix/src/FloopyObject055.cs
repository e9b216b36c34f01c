/*
 * A door that plays a breaking animation, then turns off its collider and re-registers its cell
 * with the map before reporting completion.
 */
using UnityEngine;
using PririRix;

//055. 화살로 파괴하는 문
public class FloopyObject055 : MAnimationObject
{
	public GameObject m_doorCollider;

	#region Public
	public override void Action()
	{
		SoundManager.Instance.PlaySound("event_ef_004");
		PlayAnimation("Action", OnFinishAction);
	}
	void OnFinishAction()
	{
		// The cell is unmarked before SetColliderType and marked again afterwards, so the map
		// records the new collider type.
		MMapManager.Instance.MarkSpace(this, m_position, false);
		
		m_doorCollider.SetActive(false);
		
		SetColliderType();
		
		MMapManager.Instance.MarkSpace(this, m_position, true);
		
		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
