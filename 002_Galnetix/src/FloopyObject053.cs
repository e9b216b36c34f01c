/*
 * Runs a scripted effect once. Action starts an animation and a sound that plays after a delay.
 * When the animation ends, a particle rises, flies to object 54 and bursts with a screen shake,
 * and then the action is reported complete. m_isAction is only ever set to true, so later calls do
 * nothing. If object 54 is not found, the particle stage is skipped and completion is reported at
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

//053. 드래곤
public class FloopyObject053 : MBoneAniObject
{
	bool m_isAction = false;

	public GameObject m_particle;
	public GameObject m_particleBomb;
	Vector2 m_targetPosition;

	#region Public
	public override void Action()
	{
		if(m_isAction)return;
		
		m_isAction = true;
		
		PlayAnimation("Action", OnFinishActionAni);
		// The sound runs on its own timer, 0.7 seconds after the animation starts.
		StartCoroutine(PlaySound(.7f));
	}
	IEnumerator PlaySound(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		SoundManager.Instance.PlaySound("event_ef_007");
	}
	void OnFinishActionAni()
	{
		MObject target = (FloopyObject054)MObjectManager.Instance.GetObject(54);
		if(target == null)
		{
			OnFinishAction();
			return;
		}

		// The flight ends 1.5 units past the target's grid X and Y.
		m_targetPosition.x = target.m_position.X + 1.5f;
		m_targetPosition.y = target.m_position.Y + 1.5f;
		
		Vector3 oldPos = m_particle.transform.position;
		// Z is flattened to 0 and then reused as the end Z of the second tween.
		oldPos.z = 0;
		m_particle.transform.position = oldPos;
		m_particle.SetActive(true);
		// The first tween rises 1 unit relative to the current position over 0.5 s. The chained
		// second tween flies to the absolute target over 0.5 s, easing in, then calls
		// OnFinishParticleMove.
		GoTweenConfig config = new GoTweenConfig()
			.position( new Vector3(0, 1f, 0), true )
			.setEaseType(GoEaseType.Linear);

		GoTweenConfig config2 = new GoTweenConfig()
			.position( new Vector3(m_targetPosition.x, m_targetPosition.y, oldPos.z), false )
			.setEaseType(GoEaseType.CubicIn)
			.onComplete(OnFinishParticleMove);
		
		GoTweenChain chain = new GoTweenChain();
		chain.append(new GoTween(m_particle.transform, 0.5f, config));
		chain.append(new GoTween(m_particle.transform, 0.5f, config2));
		chain.play();
	}
	void OnFinishParticleMove(AbstractGoTween o = null)
	{
		MScriptManager.Instance.ScreenShake(.4f, .5f);
		Debug.Log("OnFinishParticleMove");
		m_particleBomb.transform.position = m_particle.transform.position;
		m_particle.SetActive(false);
		m_particleBomb.SetActive(true);

		// Invoke finds the method by its name string, so renaming OnFinishAction breaks this call
		// without a compile error.
		Invoke("OnFinishAction", 0.5f);
	}
	public void OnFinishAction()
	{
		Debug.Log("OnFinishAction");
		m_particle.SetActive(false);
		m_particleBomb.SetActive(false);

		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
