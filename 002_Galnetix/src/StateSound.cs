using System;

/// <summary>
/// A sound that a unit plays on entering a state; MUnit builds its lookup from m_stateSoundList,
/// one entry per state.
/// </summary>
[Serializable]
public struct StateSound
{
	public MUnit.State m_state;
	public string m_soundFileName;
}
