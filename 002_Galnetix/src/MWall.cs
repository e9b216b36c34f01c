/*
 * Map wall element that uses MSpace's initialization unchanged.
 */
using UnityEngine;

public class MWall : MSpace {
	public override void Init()
	{
		base.Init();
	}
}
