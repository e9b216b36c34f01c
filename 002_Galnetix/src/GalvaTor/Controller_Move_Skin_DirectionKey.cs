/*
 * Tints a direction-key controller skin's images by alpha instead of moving anything. Init sets
 * the resting look: background at 1.0 and the four arrows at 0.5. While a touch is held, both
 * enable handlers dim the background to 0.9 and every arrow to 0.2, then raise the arrow matching
 * the move controller's current direction to 1.0. Release restores the resting alphas. The touch
 * position is never read; the lit arrow depends only on the direction already stored on the shared
 * move controller.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GalvaTor
{
	public class Controller_Move_Skin_DirectionKey : Base_Controller_Move_Skin
	{
		/* Public Base Method Overrides */
		// 초기화
		public override void Init( Transform parent, float scale, Controller.Option.Follow follow )
		{
			// 초기화
			base.Init( parent, scale, follow );


			// 알파값 설정
			m_Childs[ "Background" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Background" ].m_Image.color, 1.0f );
			// These 0.5 arrow alphas are the resting state that OnInput_Disable restores, so the
			// two sets of values must stay equal.
			m_Childs[ "Left" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Left" ].m_Image.color, 0.5f );
			m_Childs[ "Top" ].m_Image.color				= Util.m_Instance.Set_Alpha( m_Childs[ "Top" ].m_Image.color, 0.5f );
			m_Childs[ "Right" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Right" ].m_Image.color, 0.5f );
			m_Childs[ "Bottom" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Bottom" ].m_Image.color, 0.5f );
		}


		/* Public Event Method */
		// Input Listener On
		public override void OnInput_Enable_First( Vector3 position )
		{
			// 알파값 설정
			m_Childs[ "Background" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Background" ].m_Image.color, 0.9f );
			// Every arrow drops to 0.2 before the switch, so the arrow lit for the previous
			// direction goes dark. Without this step, two arrows could stay bright after a
			// direction change.
			m_Childs[ "Left" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Left" ].m_Image.color, 0.2f );
			m_Childs[ "Top" ].m_Image.color				= Util.m_Instance.Set_Alpha( m_Childs[ "Top" ].m_Image.color, 0.2f );
			m_Childs[ "Right" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Right" ].m_Image.color, 0.2f );
			m_Childs[ "Bottom" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Bottom" ].m_Image.color, 0.2f );


			// 방향 체크
			switch ( GameUIManager.Instance.m_Controller.m_Move.m_Direction )
			{
				// 왼쪽일 경우
				case PririRix.MDirection.Direction.Left:
					// None, or any value not listed here, matches no case. All four arrows then
					// stay at 0.2, with no highlight.
					m_Childs[ "Left" ].m_Image.color	= Util.m_Instance.Set_Alpha( m_Childs[ "Left" ].m_Image.color, 1.0f );
					break;


				// 위쪽일 경우
				case PririRix.MDirection.Direction.Up:
					m_Childs[ "Top" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Top" ].m_Image.color, 1.0f );
					break;


				// 오른쪽일 경우
				case PririRix.MDirection.Direction.Right:
					m_Childs[ "Right" ].m_Image.color	= Util.m_Instance.Set_Alpha( m_Childs[ "Right" ].m_Image.color, 1.0f );
					break;


				// 아래쪽일 경우
				case PririRix.MDirection.Direction.Down:
					m_Childs[ "Bottom" ].m_Image.color	= Util.m_Instance.Set_Alpha( m_Childs[ "Bottom" ].m_Image.color, 1.0f );
					break;
			}
		}


		// Input Listener On
		public override void OnInput_Enable( Vector3 position )
		{
			// 알파값 설정
			m_Childs[ "Background" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Background" ].m_Image.color, 0.9f );
			// Same steps as the first-touch handler. Rerunning them on each held input lets the
			// highlight follow later direction changes.
			m_Childs[ "Left" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Left" ].m_Image.color, 0.2f );
			m_Childs[ "Top" ].m_Image.color				= Util.m_Instance.Set_Alpha( m_Childs[ "Top" ].m_Image.color, 0.2f );
			m_Childs[ "Right" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Right" ].m_Image.color, 0.2f );
			m_Childs[ "Bottom" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Bottom" ].m_Image.color, 0.2f );


			// 방향 체크
			switch ( GameUIManager.Instance.m_Controller.m_Move.m_Direction )
			{
				// 왼쪽일 경우
				case PririRix.MDirection.Direction.Left:
					m_Childs[ "Left" ].m_Image.color	= Util.m_Instance.Set_Alpha( m_Childs[ "Left" ].m_Image.color, 1.0f );
					break;


				// 위쪽일 경우
				case PririRix.MDirection.Direction.Up:
					m_Childs[ "Top" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Top" ].m_Image.color, 1.0f );
					break;


				// 오른쪽일 경우
				case PririRix.MDirection.Direction.Right:
					m_Childs[ "Right" ].m_Image.color	= Util.m_Instance.Set_Alpha( m_Childs[ "Right" ].m_Image.color, 1.0f );
					break;


				// 아래쪽일 경우
				case PririRix.MDirection.Direction.Down:
					m_Childs[ "Bottom" ].m_Image.color	= Util.m_Instance.Set_Alpha( m_Childs[ "Bottom" ].m_Image.color, 1.0f );
					break;
			}
		}


		// Input Listener Off
		public override void OnInput_Disable( Vector3 position )
		{
			// 알파값 설정
			m_Childs[ "Background" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Background" ].m_Image.color, 1.0f );
			// Puts back the values Init set, so letting go returns the skin to its resting look
			// whichever arrow was lit.
			m_Childs[ "Left" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Left" ].m_Image.color, 0.5f );
			m_Childs[ "Top" ].m_Image.color				= Util.m_Instance.Set_Alpha( m_Childs[ "Top" ].m_Image.color, 0.5f );
			m_Childs[ "Right" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Right" ].m_Image.color, 0.5f );
			m_Childs[ "Bottom" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Bottom" ].m_Image.color, 0.5f );
		}
	}
}
