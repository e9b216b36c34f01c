using UnityEngine;
using System.Collections;
using MVP;


namespace GalvaTor
{
	/// <summary>
	/// Sits between the input manager and a collider plus a skin loaded from prefabs; it keeps the
	/// current direction and forwards it to the game owner, either at once or through the
	/// tap-versus-hold coroutine when the shot-touch option is on.
	/// </summary>
	public class Controller_Move : Base_MonoBehaviour
	{
		/* Public Attribute Declaration */
		[HideInInspector]
		public Base_Controller_Move_Skin		m_Skin;									// 컨트롤러 스킨
		[HideInInspector]
		public Base_Controller_Move_Collider	m_Collider;								// 컨트롤러 콜라이더 
		[HideInInspector]
		public PririRix.MDirection.Direction		m_Direction;							// 컨트롤러 방향
		/// <summary>
		/// Last direction sent to the owner; the coroutine compares it with m_Direction each frame
		/// to decide whether anything has to be sent.
		/// </summary>
		PririRix.MDirection.Direction				m_OldDirection;							// 컨트롤러 예전 방향
		/// <summary>
		/// Seconds counted since a press started from None; only the coroutine reads and advances
		/// it.
		/// </summary>
		float									m_MoveStartTime;						// 컨트롤러 이동 시작 시간
		/// <summary>
		/// True between a release and the next press, so the first press event after a release gets
		/// its own handling.
		/// </summary>
		bool									m_IsFirstEnable;						// 컨트롤러 첫 Enable 체크
		/// <summary>
		/// Stays true only until the first direction is sent after a press; while it is true, a
		/// press from None can still turn out to be a short tap.
		/// </summary>
		bool									m_IsShotTouch;							// 컨트롤러 첫 OnEnabled 체크


		/* Property of Set & Get */
		Controller.Option.Move					m_Option { get { return GameUIManager.Instance.m_Controller.m_Option.m_Move; } }


		/* Public Base Method Overrides */
		// 초기화
		public override void Init( Transform parent, Vector2 position )
		{
			// 초기화
			base.Init( parent );

			// RectTransform Center로 설정
			Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform );

			// RectTransform
			Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform, ( int )position.x, ( int )position.y );

			// RectTransform
			Util.m_Instance.Set_RectTransform_Size( m_RectTransform, 250, 250 );

			// 컨트롤러 이동, 이전 방향 설정
			m_Direction			= m_OldDirection	= PririRix.MDirection.Direction.None;

			// 컨트롤러 이동 시작 시간
			m_MoveStartTime		= 0;

			// 컨트롤러 최초 활성화 여부 참 설정
			m_IsFirstEnable		= true;

			// Initial state allows the first press to be judged as a possible tap.
			m_IsShotTouch			= true;


			// 초기화
			Init_Collider();


			// 초기화
			Init_Skin();


			// UnityAction Add
			ManagerInput.m_Instance.SetListener_Enable( OnListener_Enable );
			// Both listeners must be registered after Init_Collider and Init_Skin, because the
			// handlers call m_Collider and m_Skin without a null check.
			ManagerInput.m_Instance.SetListener_Disable( OnListener_Desable );


			// 옵션이 활성화라면
			if ( m_Option.m_ShotTouch )
				// 컨트롤러 방향 체크
				MGameManager.Instance.StartCoroutine( Coroutine_Set_Direction() );
		}


		// 초기화
		void Init_Collider()
		{
			// 프리팹 리소스 가져오기
			Object prefabResource			= ObjectManager.Instance.GetResource( "MPrefab/UI/Controller/Collider/" + m_Option.m_Collider.m_Type );
			// The prefab path ends with the option's type name, so every type listed in the
			// options needs a prefab with that name under this folder.
			GameObject prefabCreate			= ( GameObject )Instantiate( prefabResource, Vector3.zero, Quaternion.identity );
			// The prefab must carry a Base_Controller_Move_Collider component; otherwise the Init
			// call below throws.
			m_Collider						= prefabCreate.GetComponent<Base_Controller_Move_Collider>( );
			m_Collider.Init(
				m_Transform,
				m_Option.m_Collider.m_Scale,
				m_Option.m_Collider.m_Follow );
		}


		// 초기화
		void Init_Skin()
		{
			// 프리팹 리소스 가져오기
			Object prefabResource			= ObjectManager.Instance.GetResource( "MPrefab/UI/Controller/Skin/" + m_Option.m_Skin.m_Type );
			// Same naming rule as the collider: the skin type string picks the prefab by name.
			GameObject prefabCreate			= ( GameObject )Instantiate( prefabResource, Vector3.zero, Quaternion.identity );
			// The skin prefab must carry a Base_Controller_Move_Skin component.
			m_Skin							= prefabCreate.GetComponent<Base_Controller_Move_Skin>()  ;
			m_Skin.Init(
				m_Transform,
				m_Option.m_Skin.m_Scale,
				m_Option.m_Skin.m_Follow );
		}


		// 컨트롤러가 영역 안에 들어왔는지 체크
		public bool Is_Inside( Vector3 position )
		{
			// 컨트롤러 X좌표 음수 체크
			if ( m_Transform.position.x - position.x < -400.0f )
				return false;

			// 컨트롤러 Y좌표 음수 체크
			if ( m_Transform.position.y - position.y < -400.0f )
				return false;

			// Only the left and lower bounds are checked: a point is rejected when it lies more
			// than 400 units right of or above the controller. For example, controller x 100 with
			// touch x 550 gives -450 and is rejected, while touch x 450 gives -350 and passes.
			return true;
		}


		/* Event Method */
		// 마우스 터치, 키 다운
		void OnListener_Enable( Vector3 position )
		{
			// Only the first press after a release is tested against the touch area; later presses
			// in the same hold are accepted anywhere so a drag can leave the area.
			if ( m_IsFirstEnable )
			{
				// 터치 영역에 들어오지 않았을 경우
				if ( !Is_Inside( position ) )
					return;
				else
					// 컨트롤러 첫 OnEnabled 체크
					m_IsShotTouch	= true;
			}


			// Only Use 2D
			position.z							= 0.0f;


			// Controller_Move_Collider의 OnInput_Enable 함수 호출
			m_Collider.OnListener_Enable( position, m_IsFirstEnable );


			// Controller_Move_Skin의 OnInput_Enable 함수 호출
			m_Skin.OnListener_Enable( position, m_IsFirstEnable );


			// 컨트롤러 활성화 여부 거짓 설정
			m_IsFirstEnable						= false;
		}


		// 마우스 터치, 키 업
		void OnListener_Desable( Vector3 position )
		{
			// Only Use 2D
			position.z							= 0.0f;


			// Controller_Move_Collider의 OnInput_Disable 함수 호출
			m_Collider.OnListener_Disable( position );


			// Controller_Move_Skin의 OnInput_Disable 함수 호출
			m_Skin.OnListener_Disable( position );


			// 컨트롤러 활성화 여부 참 설정
			m_IsFirstEnable						= true;
		}


		// 방향 설정
		public void Set_Direction( PririRix.MDirection.Direction direction )
		{
			// 같은 방향인지 체크
			if ( m_Direction == direction )
				return;


			// 방향 설정
			m_Direction				= direction;


			// 옵션이 비활성화라면
			if ( !m_Option.m_ShotTouch )
				// MGameManager Instance
				// MGameOwner owner 변수에 OnChangeDirection로 방향 설정
				MGameManager.Instance.m_owner.OnChangeDirection(
					m_OldDirection		= m_Direction );


			// 진동
			Paly_Vibrate( );
		}


		// 컨트롤러 방향 체크
		IEnumerator Coroutine_Set_Direction()
		{
			// Runs on MGameManager rather than on this object, so it keeps going after this
			// controller is disabled or reloaded; each Init with the option on starts one more
			// loop.
			while ( true )
			{
				// 캐릭터 방향 체크
				if ( m_OldDirection != m_Direction )
				{
					// 터치 입력이 한 번 뿐인지, 예전 방향이 방향을 바꾸지 않았는지, 현재 방향이 방향을 바꿨는지 체크
					if ( m_IsShotTouch && m_OldDirection == PririRix.MDirection.Direction.None && m_Direction != PririRix.MDirection.Direction.None )
					{
						// 캐릭터 이동 시작 시간 초기화
						m_MoveStartTime				= 0.0f;

						// 누른 방향 저장
						PririRix.MDirection.Direction tappedDirection	= m_Direction;

						// 옵션에 설정한 값의 시간까지 반복
						while ( true )
						{
							// 캐릭터 이동 시작 시간 체크
							if ( m_MoveStartTime < m_Option.m_ShotTouchTime )
							{
								// 캐릭터 이동 시작 시간이 지나기 전에 터치를 뗐는지 체크
								if ( m_Direction == PririRix.MDirection.Direction.None )
								{
									// MGameManager Instance
									// MGameOwner owner 변수에 OnShotTouch로 방향 설정
									MGameManager.Instance.m_owner.OnShotTouch(
										tappedDirection );


									// 방향 초기화
									m_Direction					= m_OldDirection			= PririRix.MDirection.Direction.None;

									// 터치 입력이 한 번 뿐인지 체크
									m_IsShotTouch				= false;


									// 반복 중지
									break;
								}
							}
							// 시간이 지났을 경우
							else
							{
								// MGameManager Instance
								// MGameOwner owner 변수에 OnChangeDirection로 방향 설정
								MGameManager.Instance.m_owner.OnChangeDirection(
									m_OldDirection			= m_Direction );


								// 터치 입력이 한 번 뿐인지 체크 거짓으로 설정
								m_IsShotTouch				= false;


								// 반복 중지
								break;
							}


							// Frame Loop
							yield return null;


							// 캐릭터 이동 시작 시간 계산
							m_MoveStartTime				+= Time.deltaTime;
						}
					}
					// 그 외의 경우
					else
					{
						// MGameManager Instance
						// MGameOwner owner 변수에 OnChangeDirection로 방향 설정
						MGameManager.Instance.m_owner.OnChangeDirection(
							m_OldDirection		= m_Direction );


						// 터치 입력이 한 번 뿐인지 체크 거짓으로 설정
						m_IsShotTouch				= false;
					}


					// 기본 프레임 대기
					yield return null;
				}
				// 예전 방향과 방향 값이 같을 경우
				else
				{
					// 기본 프레임 대기
					yield return null;
				}
			}
		}


		// 컨트롤러 이동 각도 설정
		public void Set_Move_Angle( float angle )
		{
			// 이동 각도가 기존 이동 각도와 동일한지 체크
			if ( m_Collider.m_Angle == angle )
				return;


			// 이동 각도 설정
			m_Collider.m_Angle				= angle;
		}


		// 컨트롤러가 모여있는지 체크
		public bool IsCollider_Overlap( Vector3 position )
		{
			// Returns true on the first polygon that contains the point; an empty array gives
			// false.
			for ( int i = 0; i < m_Collider.m_PolygonCollider2D.Length; i++ )
				// 콜리전 범위 안에 있는지 체크
				if ( m_Collider.m_PolygonCollider2D[ i ].OverlapPoint( position ) )
					return true;

			// No polygon held the point.
			return false;
		}


		// 진동
		public void Paly_Vibrate( )
		{
			// 진동 옵션이 활성화되어 있는지 체크
			if ( !GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Vibrate )
				return;


			// 컨트롤러가 방향을 변경했는지 체크
			if ( m_Direction == PririRix.MDirection.Direction.None )
				return;


			// 진동
			Vibration.Vibrate( 20 );
		}
	}
}
