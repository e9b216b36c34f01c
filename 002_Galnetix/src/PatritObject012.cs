/*
 * A wall whose draw depth depends on its facing: walls facing up, up-left or up-right get block
 * depth plus 0.01, and all others get player depth minus 0.01. Depth is set before base.Init runs.
 */
using UnityEngine;
using PririRix;

//031. 구릉을 바라보는 벽
public class PatritObject012 : MObject
{
	#region Inspector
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
				m_depth = MSettings.Depth_Block + 0.01f;
				SetDepth();
			}
				break;
		default:
			{
				m_depth = MSettings.Depth_Player - 0.01f;
				SetDepth();
			}
				break;
		}
	}
	#endregion
}
