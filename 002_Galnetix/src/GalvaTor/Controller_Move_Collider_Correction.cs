using UnityEngine;


namespace GalvaTor
{
	/// <summary>
	/// Adds nothing to the base collider; it exists as a separate type so it can be chosen as its
	/// own prefab by name.
	/// </summary>
	public class Controller_Move_Collider_Correction : Base_Controller_Move_Collider
	{
		/* Public Base Method Overrides */
		// 초기화
		public override void Init( Transform parent, float scale, Controller.Option.Follow follow )
		{
			// 초기화
			base.Init( parent, scale, follow );
		}


		/* Public Event Method */
		// Input Listener On
		public override void OnInput_Enable_First( Vector3 position )
		{
			// Pass-through override kept for symmetry with the other collider types.
			base.OnInput_Enable_First( position );
		}


		// Input Listener On
		public override void OnInput_Enable( Vector3 position )
		{
			base.OnInput_Enable( position );
		}


		// Input Listener Off
		public override void OnInput_Disable( Vector3 position )
		{
			base.OnInput_Disable( position );
		}
	}
}
