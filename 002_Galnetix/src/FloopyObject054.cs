/*
 * Counts scripted actions up to four and plays clip m_clipNames[count] each time. The fourth
 * action starts a timed run of sounds and screen shakes, and later calls do nothing. Completion is
 * reported before the clip starts, so the script does not wait for the animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

//053. 드래곤
public class FloopyObject054 : MBoneAniObject
{
	int m_actionCount = 0;
	int m_maxActionCount = 4;

	public List<string> m_clipNames;

	#region Public
	public override void Action()
	{
		m_actionCount ++;
		if(m_actionCount > m_maxActionCount)return;
		
		if(m_actionCount == m_maxActionCount)
		{
			StartCoroutine(FinishShakeAnimation());
		}else
		{
			SoundManager.Instance.PlaySound("event_ef_005");
		}
		OnFinishAction();
		
		// The index runs from 1 to 4, so m_clipNames needs at least five entries.
		PlayAnimation(m_clipNames[m_actionCount], null);
	}

	IEnumerator FinishShakeAnimation()
	{
		SoundManager.Instance.PlaySound("event_ef_006");
		yield return new WaitForSeconds(0.5f);
		MScriptManager.Instance.ScreenShake(0.1f, 1.5f);
		yield return new WaitForSeconds(1.5f);
		MScriptManager.Instance.ScreenShake(0.7f, 1f);
		yield return new WaitForSeconds(1.5f);
		SoundManager.Instance.PlaySound("event_ef_004");
		MScriptManager.Instance.ScreenShake(0.1f, 1.5f);
	}
	
	void OnFinishAction()
	{
		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
