using UnityEngine;


namespace GalvaTor
{
	/// <summary>
	/// Collider that stretches its polygons toward the touch point while a press is held and
	/// shrinks back to the base shape on release.
	/// </summary>
	public class Controller_Move_Collider_CorrectionScale : Base_Controller_Move_Collider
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
			// The base handling runs first, and the stretch is then applied from the touch
			// position.
			base.OnInput_Enable_First( position );


			// 스케일 설정
			Set_Scale( position );
		}


		// Input Listener On
		public override void OnInput_Enable( Vector3 position )
		{
			// The stretch is applied again on every move so it follows the drag.
			base.OnInput_Enable( position );


			// 스케일 설정
			Set_Scale( position );
		}


		// Input Listener Off
		public override void OnInput_Disable( Vector3 position )
		{
			// The base resets the transform to its default scale; the stretched polygon points are
			// kept until the next Set_Scale.
			base.OnInput_Disable( position );
		}


		/* Private Method */
		void Set_Scale( Vector3 position )
		{
			// 간격 체크
			Vector2 direction		= position - m_Transform.position;


			// 인덱스
			int left				= 2;
			// These indices pick edge points in the path of polygon 4: point 2 for the left and
			// top edges, point 0 for the right and bottom edges. Polygon 4 therefore needs at
			// least 3 points.
			int top					= 2;
			int right				= 0;
			int down				= 0;
			// Hysteresis band. The edge moves out once the touch is more than 60 units past it,
			// and back in once the touch is more than 30 units inside it; between those values
			// nothing changes.
			int outerMargin			= 60; 
			// Example: if the right edge sits at 100 and the touch x is 170, then 70 > 60, so the
			// right side is offset by 170 - base - 60.
			int innerMargin			= 30; 


			// 카피 콜라이더 체크
			for ( int i = 0; i < m_PolygonCollider2D.Length; i++ )
				m_Copy_Colloder[ i ].m_AreaPath		= m_PolygonCollider2D[ i ].points;


			// 간격 계산
			// 콜리전 가로 스케일 설정
			if ( direction.x > 0 )
			{
				// The offset is measured from the copy's current edge, but the new offset is
				// computed from the base m_Collider edge, so the stretch is absolute rather than
				// cumulative.
				if ( direction.x - m_Copy_Colloder[ 4 ].m_AreaPath[ right ].x > outerMargin )
					Set_Scale_Right( direction.x - m_Collider[ 4 ].m_AreaPath[ right ].x - outerMargin );
				else if ( direction.x - m_Copy_Colloder[ 4 ].m_AreaPath[ right ].x < -innerMargin )
					Set_Scale_Right( direction.x - m_Collider[ 4 ].m_AreaPath[ right ].x + innerMargin );
			}
			// 콜리전 가로 스케일 설정
			else if ( direction.x < 0 )
			{
				if ( direction.x - m_Copy_Colloder[ 4 ].m_AreaPath[ left ].x < -outerMargin )
					Set_Scale_Left( direction.x - m_Collider[ 4 ].m_AreaPath[ left ].x + outerMargin );
				else if ( direction.x - m_Copy_Colloder[ 4 ].m_AreaPath[ left ].x > innerMargin )
					Set_Scale_Left( direction.x - m_Collider[ 4 ].m_AreaPath[ left ].x - innerMargin );
			}


			// 콜리전 세로 스케일 설정
			if ( direction.y > 0 )
			{
				// The vertical axis uses the same 60/30 band as the horizontal one.
				if ( direction.y - m_Copy_Colloder[ 4 ].m_AreaPath[ top ].y > outerMargin )
					Set_Scale_Top( direction.y - m_Collider[ 4 ].m_AreaPath[ top ].y - outerMargin );
				else if ( direction.y - m_Copy_Colloder[ 4 ].m_AreaPath[ top ].y < -innerMargin )
					Set_Scale_Top( direction.y - m_Collider[ 4 ].m_AreaPath[ top ].y + innerMargin );
			}
			// 콜리전 세로 스케일 설정
			else if ( direction.y < 0  )
			{
				if ( direction.y - m_Copy_Colloder[ 4 ].m_AreaPath[ down ].y < -outerMargin )
					Set_Scale_Bottom( direction.y - m_Collider[ 4 ].m_AreaPath[ down ].y + outerMargin );
				else if ( direction.y - m_Copy_Colloder[ 4 ].m_AreaPath[ down ].y > innerMargin )
					Set_Scale_Bottom( direction.y - m_Collider[ 4 ].m_AreaPath[ down ].y - innerMargin );
			}


			// 카피 콜라이더 체크
			for ( int i = 0; i < m_PolygonCollider2D.Length; i++ )
				for ( int j = 0; j < m_Copy_Colloder[ i  ].m_AreaPath.Length; j++ )
					m_PolygonCollider2D[ i ].points		= m_Copy_Colloder[ i ].m_AreaPath;
		}


		/* Event Method */
		// 콜라이더 확대 (오른쪽)
		void Set_Scale_Right( float space )
		{
			// 콜라이더 count 만큼 실행
			for ( int i = 0; i < m_Copy_Colloder.Length; i++ )
			{
				// 콜라이더 count 만큼 실행
				for ( int j = 0; j < m_Copy_Colloder[ i ].m_AreaPath.Length; j++ )
				{
					// 왼쪽 콜라이더의 X값 체크
					if ( m_Copy_Colloder[ i ].m_AreaPath[ j ].x < 0 )
						continue;


					// 기존 콜라이더 정리 X좌표 값보다 이벤트 X좌표 값이 작을 경우
					if ( m_Copy_Colloder[ i ].m_AreaPath[ j ].x < m_Collider[ i ].m_AreaPath[ j ].x )
						// 기존 콜라이더 정리 X좌표 값으로 설정
						m_Copy_Colloder[ i ].m_AreaPath[ j ].x	= m_Collider[ i ].m_AreaPath[ j ].x;
					else
						// 간격 체크
						m_Copy_Colloder[ i ].m_AreaPath[ j ].x	= m_Collider[ i ].m_AreaPath[ j ].x + space;
				}
			}
		}
		

		// 콜라이더 확대 (왼쪽)
		void Set_Scale_Left( float space )
		{
			// 콜라이더 count 만큼 실행
			for ( int i = 0; i < m_Copy_Colloder.Length; i++ )
			{
				// 콜라이더 count 만큼 실행
				for ( int j = 0; j < m_Copy_Colloder[ i ].m_AreaPath.Length; j++ )
				{
					// 오른쪽 콜라이더의 X값 체크
					if ( m_Copy_Colloder[ i ].m_AreaPath[ j ].x > 0 )
						continue;


					// 기존 콜라이더 정리 X좌표 값보다 이벤트 X좌표 값이 클 경우
					if ( m_Copy_Colloder[ i ].m_AreaPath[ j ].x > m_Collider[ i ].m_AreaPath[ j ].x )
						// 기존 콜라이더 정리 X좌표 값으로 설정
						m_Copy_Colloder[ i ].m_AreaPath[ j ].x	= m_Collider[ i ].m_AreaPath[ j ].x;
					else
						// 간격 체크
						m_Copy_Colloder[ i ].m_AreaPath[ j ].x	= m_Collider[ i ].m_AreaPath[ j ].x + space;															
				}
			}
		}


		// 콜라이더 확대 (위쪽)
		void Set_Scale_Top( float space )
		{
			// 콜라이더 count 만큼 실행
			for ( int i = 0; i < m_Copy_Colloder.Length; i++ )
			{
				// 콜라이더 count 만큼 실행
				for ( int j = 0; j < m_Copy_Colloder[ i ].m_AreaPath.Length; j++ )
				{
					// 아래 콜라이더의 Y값 체크
					if ( m_Copy_Colloder[ i ].m_AreaPath[ j ].y < 0 )
						continue;


					// 기존 콜라이더 정리 Y좌표 값보다 이벤트 Y좌표 값이 작을 경우
					if ( m_Copy_Colloder[ i ].m_AreaPath[ j ].y < m_Collider[ i ].m_AreaPath[ j ].y )
						// 기존 콜라이더 정리 Y좌표 값으로 설정
						m_Copy_Colloder[ i ].m_AreaPath[ j ].y	= m_Collider[ i ].m_AreaPath[ j ].y;
					else
						// 간격 체크
						m_Copy_Colloder[ i ].m_AreaPath[ j ].y	= m_Collider[ i ].m_AreaPath[ j ].y + space;															
				}
			}
		}


		// 콜라이더 확대 (아래쪽)
		void Set_Scale_Bottom( float space )
		{
			// 콜라이더 count 만큼 실행
			for ( int i = 0; i < m_Copy_Colloder.Length; i++ )
			{
				// 콜라이더 count 만큼 실행
				for ( int j = 0; j < m_Copy_Colloder[ i ].m_AreaPath.Length; j++ )
				{
					// 위 콜라이더의 Y값 체크
					if ( m_Copy_Colloder[ i ].m_AreaPath[ j ].y > 0 )
						continue;


					// 기존 콜라이더 정리 Y좌표 값보다 이벤트 Y좌표 값이 클 경우
					if ( m_Copy_Colloder[ i ].m_AreaPath[ j ].y > m_Collider[ i ].m_AreaPath[ j ].y )
						// 기존 콜라이더 정리 Y좌표 값으로 설정
						m_Copy_Colloder[ i ].m_AreaPath[ j ].y	= m_Collider[ i ].m_AreaPath[ j ].y;
					else
						// 간격 체크
						m_Copy_Colloder[ i ].m_AreaPath[ j ].y	= m_Collider[ i ].m_AreaPath[ j ].y + space;															
				}
			}
		}
	}
}
