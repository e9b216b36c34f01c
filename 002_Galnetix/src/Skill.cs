/*
 * A timed, chance-based skill bound to one MUnit. Enabling starts a coroutine on the unit that
 * counts down the cooldown only while the unit can act, then marks the skill Ready. SkillAction
 * then rolls a random number and either enters Play with a sound and success event, or raises the
 * failure event and restarts the cooldown. The unit's death disables the skill, ending the
 * countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill {
	public delegate void OnSkillSuccess();
	public event OnSkillSuccess m_onSkillSuccess;
	public delegate void OnSkillFalse();
	public event OnSkillFalse m_onSkillFalse;
	public delegate void OnSkillReady();
	public event OnSkillReady m_onSkillReady;
	public delegate void OnTargetAttach();
	public event OnTargetAttach m_onTargetAttach;
	public delegate void OnTargetLose();
	public event OnTargetLose m_onTargetLose;

	public enum SkillState {
		CoolTime,
		Ready,
		Play,
		End,
	}

	private MUnit m_unit;
	public SkillState m_stateCurrent;
	private bool m_isReady;
	private float m_coolTimeBase;
	private float m_coolTimeCurrent;
	/// <summary>
	/// SkillAction succeeds only when a roll from MSettings.Random(0, 10000) is below this value.
	/// </summary>
	private float m_percent;
	public bool m_enable;
	private string m_skillSound;

	/// <summary>
	/// Subscribes to the unit's state changes, so Recycle is needed to unsubscribe; the skill stays
	/// unready until SetEnable(true) and a full cooldown.
	/// </summary>
	public Skill(MUnit unit, float coolTime, float percent, string skillSound) {
		m_unit = unit;
		m_skillSound = skillSound;
		m_unit.m_onChangeStateDelegate += ChangeStateDelegate;
		m_coolTimeBase = coolTime;
		m_percent = percent;
	}

	public void Recycle() {
		m_unit.m_onChangeStateDelegate -= ChangeStateDelegate;
	}

	private void ChangeStateDelegate(MUnit unit, MUnit.State state) {
		if (state == MUnit.State.Dead) {
			SetEnable(false);
		}
	}

	/// <summary>
	/// Each true call starts a new cooldown coroutine; false lets a running countdown stop at its
	/// next frame.
	/// </summary>
	public void SetEnable(bool value) {
		m_enable = value;
		if (m_enable) {
			SkillStart();
		}
	}

	private void SkillStart() {
		SkillCoolTime();
	}

	public void SetSkillState(SkillState state) {
		m_stateCurrent = state;
	}

	private void SkillFalse() {
		if (m_onSkillFalse != null) {
			m_onSkillFalse();
		}
		SkillCoolTime();
	}

	private void SkillSuccess() {
		if (m_skillSound != null && m_skillSound != string.Empty) {
			SoundManager.Instance.PlaySound(m_skillSound);
		}
		SetSkillState(SkillState.Play);
		if (m_onSkillSuccess != null) {
			m_onSkillSuccess();
		}
	}

	private void SkillReady() {
		m_isReady = true;
		SetSkillState(SkillState.Ready);
		if (m_onSkillReady != null) {
			m_onSkillReady();
		}
	}

	public void TargetAttach() {
		if (m_onTargetAttach != null) {
			m_onTargetAttach();
		}
	}

	public void TargetLose() {
		if (m_onTargetLose != null) {
			m_onTargetLose();
		}
	}

	/// <summary>
	/// The skill action.
	/// </summary>
	public void SkillAction() {
		if (!m_unit.IsCanActionSkill()) {
			return;
		}
		
		if (m_enable == false) {
			return;
		}

		if (!m_isReady) {
			return;
		}

		// Clearing the flag means each finished cooldown allows one roll.
		m_isReady = false;
		float value = MSettings.Random(0, 10000);
		if (m_percent > value) {
			SkillSuccess();
		} else {
			SkillFalse();
		}
	}

	public void SkillCoolTime() {
		m_unit.StartCoroutine(CoolTimeCheck());
	}

	/// <summary>
	/// Time passes only while the unit can act; on disable it exits still in CoolTime without
	/// calling SkillReady.
	/// </summary>
	IEnumerator CoolTimeCheck() {
		SetSkillState(SkillState.CoolTime);
		m_coolTimeCurrent = m_coolTimeBase;
		while (m_coolTimeCurrent > 0) {

			if (!m_enable) {
				yield break;
			}

			if (m_unit.IsCanActionSkill()) {
				m_coolTimeCurrent -= Time.deltaTime;
			}
			yield return null;
		}
		m_coolTimeCurrent = 0;
		SkillReady();
	}

	public string OnDrawGizmos() {
		return string.Format("Skill : {0}\nCoolTime : {1}", this.m_stateCurrent.ToString(), this.m_coolTimeCurrent);
	}
}
