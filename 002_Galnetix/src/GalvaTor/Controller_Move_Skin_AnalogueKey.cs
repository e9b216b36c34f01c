using UnityEngine;
using UnityEngine.UI;


namespace GalvaTor
{
	/// <summary>
	/// Analogue stick skin: while a press is held, the stick follows the touch point and the
	/// background and image dim to half alpha.
	/// </summary>
	public class Controller_Move_Skin_AnalogueKey : Base_Controller_Move_Skin
	{
		/* Public Base Method Overrides */
		// 초기화
		public override void Init( Transform parent, float scale, Controller.Option.Follow follow )
		{
			// 초기화
			base.Init( parent , scale, follow);


			// 알파값 설정
			m_Childs[ "Background" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Background" ].m_Image.color, 1.0f );
			// Both images are fully opaque at rest.
			m_Childs[ "Image" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Image" ].m_Image.color, 1.0f );


			// RectTransform Postion x, y 0으로 초기화
			m_Childs[ "Stick" ].m_RectTransform.localPosition	= m_RectTransform.position  - m_RectTransform.position;
		}


		/* Public Event Method */
		// Input Listener On
		public override void OnInput_Enable_First( Vector3 position )
		{
			// 알파값 설정
			m_Childs[ "Background" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Background" ].m_Image.color, 0.5f );
			// The stick's local offset is the world difference between the touch and the skin, so
			// the skin's scale is not taken into account.
			m_Childs[ "Image" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Image" ].m_Image.color, 0.5f );


			// position - rectTransform.position 만큼 이동
			m_Childs[ "Stick" ].m_RectTransform.localPosition	= position - m_RectTransform.position;
		}


		// Input Listener On
		public override void OnInput_Enable( Vector3 position )
		{
			// 알파값 설정
			m_Childs[ "Background" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Background" ].m_Image.color, 0.5f );
			// This does the same work as the first press, so a drag and a fresh press look the
			// same.
			m_Childs[ "Image" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Image" ].m_Image.color, 0.5f );


			// position - rectTransform.position 만큼 이동
			m_Childs[ "Stick" ].m_RectTransform.localPosition	= position - m_RectTransform.position;
		}


		// Input Listener Off
		public override void OnInput_Disable( Vector3 position )
		{
			// 알파값 설정
			m_Childs[ "Background" ].m_Image.color		= Util.m_Instance.Set_Alpha( m_Childs[ "Background" ].m_Image.color, 1.0f );
			// Restores full alpha to match the resting state set in Init.
			m_Childs[ "Image" ].m_Image.color			= Util.m_Instance.Set_Alpha( m_Childs[ "Image" ].m_Image.color, 1.0f );


			// RectTransform Postion x, y 0으로 초기화
			m_Childs[ "Stick" ].m_RectTransform.localPosition	= m_RectTransform.position  - m_RectTransform.position;
		}
	}
}
