using UnityEngine;
using MVP;
using UnityEngine.UI;


namespace GalvaTor
{
	public class Controller_Select : Base_MonoBehaviour
	{
		/* Private Attribute Declaration */
		private int								m_beforeType;												// 이전 타입


		/* Public Attribute Declaration */
		public Image							m_image;											// 이름 이미지
		/// <summary>
		/// Indexed by controller type, so it needs an entry for every type passed to OnSelect: at
		/// least indices 0 and 1.
		/// </summary>
		public Sprite[]							m_sprites;											// 이름 이미지 배열


		/* Public Base Method Overrides */
		// 초기화
		public override void Init( Transform parent )
		{
			// 초기화
			base.Init( parent );


			// RectTransform Center로 설정
			Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform );


			// RectTransform Postion 설정
			Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform, 575, 200 );

			// RectTransform Size 설정
			Util.m_Instance.Set_RectTransform_Size( m_RectTransform, 100, 100 );


			// m_beforeType starts at 0, so if g_Skin is 0 this returns early, leaving the sprite,
			// g_Controller and the server report untouched.
			OnSelect( Global.g_Skin );
		}


		/* Event Method */
		// 클릭 이벤트
		public void OnClick()
		{
			// Toggles between types 0 and 1; any other stored type makes a click do nothing.
			SoundManager.Instance.PlaySound( "ef_001" );
			// The click sound plays even when no switch happens.
			if( m_beforeType == 0 )
			{
				// Each switch sends the new type to the server and rebuilds the move controller.
				OnSelect( 1 );
			}
			else if( m_beforeType == 1 )
			{
				// The reverse switch back to type 0.
				OnSelect( 0 );
			}
		}


		// 선택
		public void OnSelect( int type )
		{
			// 이전 타입 같은지 체크
			if( m_beforeType == type )
				return;


			// 이미지 설정
			m_image.sprite				= m_sprites[ type ];


			// 이전 타입 설정
			m_beforeType				= type;


			// 컨트롤러 번호 설정
			Global.g_Controller			= type;


			// TCP 컨트롤러 타입 전송
			NetworkManager.Instance.TcpSendControllerType();


			// 컨트롤러 활성화 체크
			bool active					= GameUIManager.Instance.m_Controller.m_Move.gameObject.activeSelf;


			// 컨트롤러 재생성
			GameUIManager.Instance.m_Controller.Reload();


			// 컨트롤러 설정
			GameUIManager.Instance.m_Controller.m_Move.Set_Active( active );
		}
	}
}
