using UnityEngine;


namespace GalvaTor
{
	/// <summary>
	/// Fixed-position pause button that plays a click sound and opens the close popup.
	/// </summary>
	public class Controller_PauseButton : Base_MonoBehaviour
	{
		/* Public Base Method Overrides */
		// 초기화
		public override void Init( Transform parent )
		{
			// 초기화
			base.Init( parent );


			// RectTransform Center로 설정
			Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform );


			// RectTransform Postion 설정
			Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform, 581, 300 );

			// RectTransform Size 설정
			Util.m_Instance.Set_RectTransform_Size( m_RectTransform, 118, 120 );


			// 버튼 클릭 이벤트 등록
			m_Button.onClick.AddListener( OnListner_Click );
		}


		/* Event Listener Method */
		// 버튼 클릭 이벤트
		public void OnListner_Click()
		{
			// 사운드 재생
			SoundManager.Instance.PlaySound( "ef_001" );


			// 게임 정지
			MGameManager.Instance.ShowClosePopup( );
		}
	}
}
