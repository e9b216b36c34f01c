/*
 * An exit that chooses its depth from its facing: up-facing exits get block depth plus 1 and the
 * rest get player depth minus 1. On action it plays a sound and animation, then disables its door
 * collider and re-registers its cell before reporting completion.
 */
using UnityEngine;
using PririRix;

//------------------------
//020. 탈출구 3
//------------------------
public class PatritObject020 : MAnimationObject
{
	#region Inspector
	public GameObject m_doorCollider;
	public MDirection.Direction m_wallDirection;
	#endregion

	#region Public
	public override void Init()
	{
		ResetDepth();
		base.Init();
	}
	void ResetDepth()
	{
		switch(m_wallDirection)
		{
		case MDirection.Direction.Up:
		case MDirection.Direction.RightUp:
		case MDirection.Direction.LeftUp:
		{
			m_depth = MSettings.Depth_Block + 1f;
			SetDepth();
		}
		break;
		default:
		{
			m_depth = MSettings.Depth_Player - 1f;
			SetDepth();
		}
		break;
		}
	}
	public override void Action()
	{
		SoundManager.Instance.PlaySound("event_ef_017");
		PlayAnimation("Action", OnFinishAction);
	}
	void OnFinishAction()
	{
		// The cell is unmarked under the old collider type and marked again after SetColliderType,
		// so the map's record matches the new collider.
		MMapManager.Instance.MarkSpace(this, m_position, false);

		m_doorCollider.SetActive(false);

		SetColliderType();

		MMapManager.Instance.MarkSpace(this, m_position, true);

		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
