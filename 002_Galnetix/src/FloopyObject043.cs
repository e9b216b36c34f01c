/*
 * Overrides the visual reset to place the visual a quarter unit below the object's origin.
 */
using UnityEngine;
using PririRix;

//051. 폭소컨
public class FloopyObject043 : MAnimationObject
{
	#region RefreshVisualObject
	public override void ResetVisualObject()
	{
		m_visualObject.transform.localPosition = new Vector3(0, -.25f, 0);
	}
	#endregion
}
