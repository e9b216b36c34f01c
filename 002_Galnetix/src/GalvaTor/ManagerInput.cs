/*
 * Turns per-frame touch and keyboard input into commands for the on-screen move pad, the bomb
 * button and the skill slots. At most one touch owns the move pad at a time, and its finger id is
 * kept in m_Control_Move_ID, with -1 meaning free. While that finger is held, the Enable listener
 * receives its position in UI-camera world space each frame, and the Disable listener fires when
 * it is released. Process is meant to be called once per frame after Init has reset the ownership
 * state.
 */
namespace GalvaTor
{
	using UnityEngine;
	using PririRix;
    using UnityEngine.Events;
	using Direction = PririRix.MDirection.Direction;

	public class ManagerInput
	{
		private static ManagerInput _Instance;
		/// <summary>
		/// Created on first read; assigning any value discards the instance so the next read builds
		/// a fresh one.
		/// </summary>
		public static ManagerInput m_Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = new ManagerInput();
				}
				return _Instance;
			}
			set
			{
				_Instance = null;
			}
		}

        public class TouchEvent : UnityEvent<Vector3> { }

		TouchEvent _Listener_Enable;
		/// <summary>
		/// Created on first access, so Destroy and the setters never meet a null event.
		/// </summary>
		TouchEvent m_Listener_Enable
		{
			get
			{
				if (_Listener_Enable == null)
				{
					_Listener_Enable = new TouchEvent();
				}
				return _Listener_Enable;
			}
		}
		TouchEvent _Listener_Disable;
		TouchEvent m_Listener_Disable
		{
			get
			{
				if (_Listener_Disable == null)
				{
					_Listener_Disable = new TouchEvent();
				}
				return _Listener_Disable;
			}
		}

		/// <summary>
		/// The finger id that owns the move pad, or -1 when none does. Process_Mouse uses 1 for the
		/// right mouse button.
		/// </summary>
		int m_Control_Move_ID;

		bool m_isGamePlayStart = false;

		/// <summary>
		/// The screen position of a finger that lost the pad to another finger, so FindTouch does
		/// not hand the pad straight back to it.
		/// </summary>
		private Vector2 m_handedOffTouchPosition = Vector2.zero;

		public void Init()
		{
			m_Control_Move_ID = -1;

			m_isGamePlayStart = false;
		}

		public void Process()
		{
			// Input is ignored while control is blocked, when there is no owner unit, or when the
			// move pad is hidden.
			if (!MGameManager.Instance.IsCanControll())
			{
				return ;
			}
			if (MGameManager.Instance.m_owner == null)
			{
				return ;
			}
			if (GameUIManager.Instance.m_Controller.m_Move.m_GameObject.activeSelf == false)
			{
				return ;
			}
			if (m_isGamePlayStart == false)
			{
				m_isGamePlayStart = true;

				// InputEvent를 Enable/ Disable을 토글할 때 인식하지 못하는 경우에 대한 버그 처리
				FindTouch ();
			}
			// The keys (Process_Keyboard) beside the pad's touches; with no finger down the pad is released each
			// frame, which would stop a move that a held arrow key makes.
			Process_Keyboard();
			if (Input.touchCount > 0 || !(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow)))
				Process_Mobile();
		}

		public void Destroy()
		{
			m_Listener_Enable.RemoveAllListeners();
			m_Listener_Disable.RemoveAllListeners();
		}

		public void SetListener_Enable(UnityAction<Vector3> listener)
		{
			// Any earlier listener is removed, so exactly one receiver gets pad positions.
			m_Listener_Enable.RemoveAllListeners();
			m_Listener_Enable.AddListener(listener);
		}		

		public void SetListener_Disable(UnityAction<Vector3> listener)
		{
			m_Listener_Disable.RemoveAllListeners();
			m_Listener_Disable.AddListener(listener);
		}

		public void ForceCancleEvnet(){
			// Releases the pad as if the finger had lifted, and clears ownership so the next touch
			// inside the pad can take it.
			m_Listener_Disable.Invoke(Vector3.zero);
			m_Control_Move_ID = -1;
		}

		public void Process_Keyboard()
		{
			if(Input.GetKeyDown(KeyCode.Space))
			{
				GameUIManager.Instance.m_Controller.m_Bomb.OnListener_PointerDown();
			}
			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				// An arrow press points the pad in that direction and shows it as pressed at the
				// zero position.
				GameUIManager.Instance.m_Controller.m_Move.Set_Direction(Direction.Right);
				GameUIManager.Instance.m_Controller.m_Move.m_Skin.OnInput_Enable(Vector3.zero);
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				GameUIManager.Instance.m_Controller.m_Move.Set_Direction(Direction.Left);
				GameUIManager.Instance.m_Controller.m_Move.m_Skin.OnInput_Enable(Vector3.zero);
			}
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
				GameUIManager.Instance.m_Controller.m_Move.Set_Direction(Direction.Up);
				GameUIManager.Instance.m_Controller.m_Move.m_Skin.OnInput_Enable(Vector3.zero);
			}
			if(Input.GetKeyDown(KeyCode.DownArrow))
			{
				GameUIManager.Instance.m_Controller.m_Move.Set_Direction(Direction.Down);
				GameUIManager.Instance.m_Controller.m_Move.m_Skin.OnInput_Enable(Vector3.zero);
			}

			if(GameUIManager.Instance.m_Controller.m_Move.m_Direction != Direction.None)
			{
				// Releasing an arrow clears the direction only if it is the current one, so
				// releasing an older key after pressing a newer one keeps the newer direction.
				if(GameUIManager.Instance.m_Controller.m_Move.m_Direction == Direction.Right && Input.GetKeyUp(KeyCode.RightArrow))
				{
					GameUIManager.Instance.m_Controller.m_Move.Set_Direction(Direction.None);
				}				
				if(GameUIManager.Instance.m_Controller.m_Move.m_Direction == Direction.Left && Input.GetKeyUp(KeyCode.LeftArrow))
				{
					GameUIManager.Instance.m_Controller.m_Move.Set_Direction(Direction.None);
				}
				if(GameUIManager.Instance.m_Controller.m_Move.m_Direction == Direction.Up && Input.GetKeyUp(KeyCode.UpArrow))
				{
					GameUIManager.Instance.m_Controller.m_Move.Set_Direction(Direction.None);
				}
				if(GameUIManager.Instance.m_Controller.m_Move.m_Direction == Direction.Down && Input.GetKeyUp(KeyCode.DownArrow))
				{
					GameUIManager.Instance.m_Controller.m_Move.Set_Direction(Direction.None);
				}
				GameUIManager.Instance.m_Controller.m_Move.m_Skin.OnInput_Disable(Vector3.zero);
			}

			//slot 1~4
			if(Input.GetKeyDown(KeyCode.F1))
			{
				// F1 to F4 press active slots 0 to 3, so the owner must have at least four active
				// slots.
				MGameManager.Instance.m_owner.m_slot.m_slotActive[0].OnClickSlot();
			}
			if(Input.GetKeyDown(KeyCode.F2))
			{
				MGameManager.Instance.m_owner.m_slot.m_slotActive[1].OnClickSlot();				
			}
			if(Input.GetKeyDown(KeyCode.F3))
			{
				MGameManager.Instance.m_owner.m_slot.m_slotActive[2].OnClickSlot();				
			}
			if(Input.GetKeyDown(KeyCode.F4))
			{
				MGameManager.Instance.m_owner.m_slot.m_slotActive[3].OnClickSlot();				
			}
		}

		void SetHandedOffTouchPosition(int fingerId)
		{
			// Remembers where the outgoing finger is now; if that finger is no longer touching,
			// the stored position is zero.
			for (int i=0; i<Input.touchCount; ++i) 
			{
				Touch touch = Input.GetTouch (i);
				if (touch.fingerId == fingerId) 
				{
					m_handedOffTouchPosition = touch.position;
					return ;
				}			
			}
			m_handedOffTouchPosition = Vector2.zero;
		}

		public void Process_Mobile()
		{
			if (GameUIManager.Instance.m_Controller == null)
			{
				return ;
			}
			if (GameUIManager.Instance.m_Controller.m_Move == null)
			{
				return ;
			}
			for (int i=0; i<Input.touchCount; ++i)
			{
				Touch touch = Input.GetTouch(i);

				Vector3 position = MGameManager.Instance.m_UICamera.ScreenToWorldPoint(touch.position);
				// When a second finger lands inside the pad and has a lower id than the current
				// owner, it takes over the pad, and the old owner's position is remembered.
				if(touch.phase == TouchPhase.Began && Input.touchCount >=2 && m_Control_Move_ID >= 0 && GameUIManager.Instance.m_Controller.m_Move.Is_Inside(position) && m_Control_Move_ID > touch.fingerId){					
					SetHandedOffTouchPosition (m_Control_Move_ID);
					m_Control_Move_ID = touch.fingerId;
				}

				if (touch.phase == TouchPhase.Began && m_Control_Move_ID < 0 && GameUIManager.Instance.m_Controller.m_Move.Is_Inside(position))
				{
					m_Control_Move_ID = touch.fingerId;
				}
				// Only the owning finger drives the listeners. Ended and Canceled both release the
				// pad so another finger can claim it.
				if(m_Control_Move_ID == touch.fingerId)
				{
					switch(touch.phase)
					{
					case TouchPhase.Began:
						m_Listener_Enable.Invoke(position);
						break;
					case TouchPhase.Moved:
						m_Listener_Enable.Invoke(position);
						break;
					case TouchPhase.Stationary:
						m_Listener_Enable.Invoke(position);
						break;
					case TouchPhase.Ended:
						m_Listener_Disable.Invoke(position);
						m_Control_Move_ID = -1;
						break;
					case TouchPhase.Canceled:
						m_Listener_Disable.Invoke(position);
						m_Control_Move_ID = -1;
						break;
					default:
						break;
					}
				}
			}

			// With no fingers down the pad is released every frame, which also clears any stale
			// ownership.
			if (Input.touchCount == 0) {
				m_Listener_Disable.Invoke (Vector2.zero);
				m_Control_Move_ID = -1;
			}

			// If the pad has no owner, it tries to adopt a finger that is already down inside the
			// pad, for example one that slid in or was missed while input was toggled.
			if (m_Control_Move_ID < 0) {
				FindTouch ();
			}
		}

		void FindTouch(){
			for (int i = 0; i < Input.touchCount; ++i) {
				Touch touch = Input.GetTouch (i);
				// Skips the finger that just handed the pad off, matched by its exact screen
				// position.
				if (m_handedOffTouchPosition == touch.position) {
					continue;
				}

				Vector3 position = MGameManager.Instance.m_UICamera.ScreenToWorldPoint (touch.position);

				if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {

					if (m_Control_Move_ID < 0 && GameUIManager.Instance.m_Controller.m_Move.Is_Inside (position)) {
						m_Control_Move_ID = touch.fingerId;
						break;
					}
				}
			}
		}

		public void Process_Mouse()
		{
			// Right mouse button emulation: pressing it claims the pad with id 1, holding it sends
			// the cursor position, and releasing it disables the pad.
			if(Input.GetMouseButtonDown(1))
			{
				m_Control_Move_ID = 1;
			}
			if(m_Control_Move_ID == 1 && Input.GetMouseButton(1))
			{
				m_Listener_Enable.Invoke(MGameManager.Instance.m_UICamera.ScreenToWorldPoint(Input.mousePosition));
			}
			if(Input.GetMouseButtonUp(1))
			{
				m_Listener_Disable.Invoke(MGameManager.Instance.m_UICamera.ScreenToWorldPoint(Input.mousePosition));
				m_Control_Move_ID = -1;
			}
		}
	}
}
