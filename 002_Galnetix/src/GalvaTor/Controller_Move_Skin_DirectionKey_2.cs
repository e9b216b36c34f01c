using UnityEngine;
using UnityEngine.UI;


namespace GalvaTor
{
	/// <summary>
	/// Key skin that swaps between whole objects instead of changing alpha. Exactly one state
	/// object plus at most one arrow are active at any time.
	/// </summary>
	public class Controller_Move_Skin_DirectionKey_2 : Base_Controller_Move_Skin
	{
		/* Public Attribute Declaration */
		public GameObject						m_TouchUp;									// 터치를 안할 때 이벤트 오브젝트
		/// <summary>
		/// All six objects must be assigned in the prefab; AllDesable touches each of them without
		/// a null check.
		/// </summary>
		public GameObject						m_TouchDown;								// 터치를 할 때 이벤트 오브젝트
		public GameObject						m_Left;										// 터치를 할 때 왼쪽 방향키 이벤트 오브젝트
		public GameObject						m_Top;										// 터치를 할 때 위쪽 방향키 이벤트 오브젝트
		public GameObject						m_Right;									// 터치를 할 때 오른쪽 방향키 이벤트 오브젝트
		public GameObject						m_Bottom;									// 터치를 할 때 아래쪽 방향키 이벤트 오브젝트

		/* Public Base Method Overrides */
		// 초기화
		public override void Init( Transform parent, float scale, Controller.Option.Follow follow )
		{
			// 초기화
			base.Init( parent, scale, follow );


			// 모두 비활성화
			AllDesable( );


			// 터치를 안할 때 이벤트 오브젝트 활성화
			m_TouchUp.SetActive( true );
		}


		/* Public Event Method */
		// Input Listener On
		public override void OnInput_Enable_First( Vector3 position )
		{
			// 모두 비활성화
			AllDesable( );


			// 터치를 할 때 이벤트 오브젝트 활성화
			m_TouchDown.SetActive( true );


			// 방향 체크
			switch ( GameUIManager.Instance.m_Controller.m_Move.m_Direction )
			{
				// 왼쪽일 경우 왼쪽 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.Left:
					// TouchDown remains active together with the chosen arrow.
					m_Left.SetActive( true );
					break;


				// 위쪽일 경우 위쪽 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.Up:
					m_Top.SetActive( true );
					break;


				// 오른쪽일 경우 오른쪽 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.Right:
					m_Right.SetActive( true );
					break;


				// 아래쪽일 경우 아래쪽 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.Down:
					m_Bottom.SetActive( true );
					break;


				// 중앙일 경우 터치를 안할 때 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.None:
					// With no direction, TouchUp is shown together with TouchDown.
					m_TouchUp.SetActive( true );
					break;
			}
		}


		// Input Listener On
		public override void OnInput_Enable( Vector3 position )
		{
			// 모두 비활성화
			AllDesable( );


			// 터치를 할 때 이벤트 오브젝트 활성화
			m_TouchDown.SetActive( true );


			// 방향 체크
			switch ( GameUIManager.Instance.m_Controller.m_Move.m_Direction )
			{
				// 왼쪽일 경우 왼쪽 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.Left:
					// Same selection as on the first press, repeated on every move.
					m_Left.SetActive( true );
					break;


				// 위쪽일 경우 위쪽 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.Up:
					m_Top.SetActive( true );
					break;


				// 오른쪽일 경우 오른쪽 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.Right:
					m_Right.SetActive( true );
					break;


				// 아래쪽일 경우 아래쪽 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.Down:
					m_Bottom.SetActive( true );
					break;


				// 중앙일 경우 터치를 안할 때 이벤트 오브젝트 활성화
				case PririRix.MDirection.Direction.None:
					m_TouchUp.SetActive( true );
					break;
			}
		}


		// Input Listener Off
		public override void OnInput_Disable( Vector3 position )
		{
			// 모두 비활성화
			AllDesable( );


			// 터치를 안할 때 이벤트 오브젝트 활성화
			m_TouchUp.SetActive( true );
		}


		/* Private Method */
		// 모두 비활성화
		void AllDesable()
		{
			// Everything is cleared before each state change, so no arrow from the previous
			// direction stays visible.
			m_TouchUp.SetActive( false );				// 터치를 안할 때 이벤트 오브젝트 비활성화
			m_TouchDown.SetActive( false );				// 터치를 할 때 이벤트 오브젝트 비활성화
			m_Left.SetActive( false );					// 터치를 할 때 왼쪽 방향키 이벤트 오브젝트 비활성화
			m_Top.SetActive( false );					// 터치를 할 때 위쪽 방향키 이벤트 오브젝트 비활성화
			m_Right.SetActive( false );					// 터치를 할 때 오른쪽 방향키 이벤트 오브젝트 비활성화
			m_Bottom.SetActive( false );				// 터치를 할 때 아래쪽 방향키 이벤트 오브젝트 비활성화
		}
	}
}
