/*
 * An exit that plays a sound and animation, then switches off its door collider and re-registers
 * its cell with the map so the updated collider type applies, and reports completion.
 */
using UnityEngine;
using PririRix;

//026. 탈출구
public class PatritObject026 : MAnimationObject
{
	#region Inspector
	public GameObject m_doorCollider;
	#endregion

	#region Public
	public override void Action()
	{
		SoundManager.Instance.PlaySound("event_ef_018");
		PlayAnimation("Action", OnFinishAction);
	}
	void OnFinishAction()
	{
		MMapManager.Instance.MarkSpace(this, m_position, false);

		m_doorCollider.SetActive(false);

		SetColliderType();

		MMapManager.Instance.MarkSpace(this, m_position, true);

		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
