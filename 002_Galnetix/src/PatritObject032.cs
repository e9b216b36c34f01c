/*
 * A barrel changer that plays its Take animation repeatedly, first after one second and then after
 * random waits from MSettings.Random(1, 4). Its action stops that loop, plays a sound and
 * animation, then disables all door colliders and re-marks its cell before reporting completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

//032. 포신 교체 장치
public class PatritObject032 : MAnimationObject
{
	#region Inspector
	public GameObject [] m_doorColliders;
	#endregion

	bool m_isBrokenDoor;

	#region Public
	public override void Init()
	{
		base.Init();
		StartCoroutine(TakeAni());
	}
	IEnumerator TakeAni()
	{
		yield return new WaitForSeconds(1.0f);
		// The flag is set in Action, so the loop ends at its next check, after the current wait
		// finishes.
		while(!m_isBrokenDoor)
		{
			PlayAnimation("Take");
			yield return new WaitForSeconds(MSettings.Random(1, 4));
		}
	}
		
	public override void Action()
	{
		m_isBrokenDoor = true;

		SoundManager.Instance.PlaySound("event_ef_021");
		PlayAnimation("Action", OnFinishAction);
	}
	void OnFinishAction()
	{
		MMapManager.Instance.MarkSpace(this, m_position, false);
		
		for(int a=0; a < m_doorColliders.Length; a++)
		{
			m_doorColliders[a].SetActive(false);
		}
		
		SetColliderType();
		
		MMapManager.Instance.MarkSpace(this, m_position, true);
		
		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
