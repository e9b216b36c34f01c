/*
 * Builds a touch pad from a list of polygon areas and turns touches inside them into a movement
 * direction. Init parents and scales the pad, builds m_Copy_Colloder from the area data and calls
 * Refresh, which creates or reuses one child PolygonCollider2D per area. Each touch goes through
 * OnListener_Enable: it clamps the touch, may move the pad, runs either the first-touch or the
 * repeat-touch hit test, and publishes the resulting direction and angle to GameUIManager's move
 * controller. OnListener_Disable clears direction, touched area, shapes and position. m_Direction
 * and m_Touch_Collider_Index carry the hit-test state from one call to the next.
 */
using UnityEngine;
using PririRix;
using GalvaTor;

namespace GalvaTor
{
	public class Base_Controller_Move_Collider : Base_MonoBehaviour {

		public Collider _Collider;
		/// <summary>
		/// Creates a new Collider on first read when none is assigned. Each indexed entry supplies
		/// an m_AreaPath outline and an m_Action list.
		/// </summary>
		public Collider m_Collider
		{
			get
			{
				if(_Collider == null)
				{
					_Collider = new Collider();
				}
				return _Collider;
			}
			set
			{
				_Collider = value;
			}
		}

		public PolygonCollider2D[] _PolygonCollider2D;
		/// <summary>
		/// Allocated with one slot per area when null or empty. The slots stay null until
		/// Refresh_Collider fills them.
		/// </summary>
		public PolygonCollider2D[] m_PolygonCollider2D
		{
			get
			{
				if(_PolygonCollider2D == null || _PolygonCollider2D.Length == 0)
				{
					_PolygonCollider2D = new PolygonCollider2D[m_Collider.Length];
				}
				return _PolygonCollider2D;
			}
		}

		/// <summary>
		/// Index of the area whose action last changed the direction. The value -1 means no area,
		/// and Init and OnInput_Disable set it.
		/// </summary>
		int m_Touch_Collider_Index;

		/// <summary>
		/// Built in Init from m_Collider. The hit tests read actions from it, while OnInput_Disable
		/// and Refresh_Collider read polygon outlines from m_Collider.
		/// </summary>
		protected Collider m_Copy_Colloder;
		protected Vector3 m_TouchPosition;

		MDirection.Direction m_Direction;
		[HideInInspector]
		public float m_Angle;

		/// <summary>
		/// World position that touch clamping and the pad's follow movement are measured from.
		/// </summary>
		Vector2 m_Default_Position;
		Controller.Option.Follow m_Follow;
		float m_Default_Scale;

		public virtual void Init(Transform parent, float scale, Controller.Option.Follow follow)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Stretch(m_RectTransform);

			//RectTransform Setting
			Util.m_Instance.Set_RectTransform_Rect(m_RectTransform, 0, 0, 0, 0);

			//Copy
			m_Copy_Colloder = new Collider(m_Collider);

			//Touch_Init
			m_Touch_Collider_Index = -1;

			//Delte Angle
			m_Angle = 0;

			// Read after the rect setup above, so it holds the pad's resting world position.
			m_Default_Position = m_Transform.position;

			m_Follow = follow;

			m_Default_Scale = scale;
			// With first-center the pad starts at zero scale and stays hidden until
			// OnListener_Enable applies m_Default_Scale on a touch.
			if(m_Follow.m_Enable_First_Center)
			{
				Util.m_Instance.Set_RectTransform_Scale(m_RectTransform, Vector3.one * 0);
			}
			else
			{
				Util.m_Instance.Set_RectTransform_Scale(m_RectTransform, Vector3.one * m_Default_Scale);
			}
			// Applies the option rotation and builds the per-area polygon children.
			Refresh();
		}

		public void OnListener_Enable(Vector2 position, bool first)
		{
			Vector2 target_position = position;
			// Clamps the touch to within m_Limit + m_Maintain of the resting position; Follow.None
			// or a negative limit leaves it unchanged. Example: rest (0,0), touch (300,0), limit
			// 100, maintain 50 gives (150,0). This uses the resting position from before the
			// first-touch recentering below.
			if(m_Follow.m_Type != EnumController.Follow.None && m_Follow.m_Limit > -1)
			{
				target_position = Vector2.MoveTowards(m_Default_Position, target_position, m_Follow.m_Limit + m_Follow.m_Maintain);
			}

			if(first)
			{
				// With first-center the resting point moves to the raw, unclamped touch, and
				// Set_Follow in All mode snaps the pad there.
				if(m_Follow.m_Enable_First_Center)
				{
					m_Default_Position = position;
				}
			}

			// Passes the pad's current world position, flattened to 2D; only Follow.All acts on
			// it.
			Set_Follow(m_Transform.position, target_position);

			if(first)
			{
				OnInput_Enable_First(target_position);
			}
			else
			{
				OnInput_Enable(target_position);
			}

			// Pushes the hit-test result to the shared move controller; both hit tests start from
			// that controller's m_Direction.
			GameUIManager.Instance.m_Controller.m_Move.Set_Direction(m_Direction);
			GameUIManager.Instance.m_Controller.m_Move.Set_Move_Angle(m_Angle);

			// Shows the pad, which first-center keeps at zero scale while idle.
			if(m_Follow.m_Enable_First_Center)
			{
				Util.m_Instance.Set_RectTransform_Scale(m_RectTransform, Vector3.one * m_Default_Scale);
			}
		}

		private void Set_Follow(Vector2 position, Vector2 target_position)
		{
			switch(m_Follow.m_Type)
			{
				case EnumController.Follow.None:
					break;
				case EnumController.Follow.Limit:
					break;
				case EnumController.Follow.All:
					// Once the pad is m_Out or farther from the target, it is pulled to within
					// m_Maintain of it. Example: maintain 50, pad (0,0), target (200,0) gives
					// (150,0). None and Limit never move the pad.
					if(Vector2.Distance(m_Transform.position, target_position) >= m_Follow.m_Out)
					{
						position = target_position + Vector2.ClampMagnitude(position - target_position, m_Follow.m_Maintain);
					}

					if(m_Follow.m_Enable_First_Center)
					{
						// When first-center is on, the pad snaps to m_Default_Position, which
						// OnListener_Enable sets to the raw touch on a first touch. The resting
						// point is then read back from the transform.
						m_Transform.position = m_Default_Position;
						Vector2 target = m_Transform.localPosition;
						m_Transform.localPosition = target;
						m_Default_Position = m_Transform.position;
					}
					else
					{
						// A negative m_Limit lets the pad go anywhere; otherwise it stays within
						// m_Limit of the resting point. Example: rest (0,0), position (150,0),
						// limit 100 gives (100,0).
						if(m_Follow.m_Limit < 0)
						{
							m_Transform.position = position;
						}
						else
						{
							m_Transform.position = Vector2.MoveTowards(m_Default_Position, position, m_Follow.m_Limit);
						}
					} 
					break;
			}

		}

		public void OnListener_Disable(Vector2 position)
		{
			// The reset runs first, so the values published below are Direction.None and the
			// current m_Angle.
			OnInput_Disable(position);

			GameUIManager.Instance.m_Controller.m_Move.Set_Direction(m_Direction);
			GameUIManager.Instance.m_Controller.m_Move.Set_Move_Angle(m_Angle);

			// Returns the pad to its parent's origin and makes that the resting point for the next
			// touch's clamping.
			m_Transform.localPosition = Vector2.zero;
			m_Default_Position = m_Transform.position;
			// Applied after OnInput_Disable's localScale reset, so for first-center pads the zero
			// scale is set last.
			if(m_Follow.m_Enable_First_Center)
			{
				Util.m_Instance.Set_RectTransform_Scale(m_RectTransform, Vector3.one * 0);
			}
		}

		/// <summary>
		/// First-touch hit test. Each area that contains the point and has an action starting from
		/// the current direction switches the direction to that action's target, unless the area is
		/// already marked as touched. The area itself is not marked. Instead, the other overlapping
		/// areas are searched for an action that starts from the new direction, and the last such
		/// area in array order is recorded as touched, so later touches skip it. If no area
		/// matches, the index stays unchanged.
		/// </summary>
		public virtual void OnInput_Enable_First(Vector3 position)
		{
			m_TouchPosition = position;
			m_Direction = GameUIManager.Instance.m_Controller.m_Move.m_Direction;

			for(int i = 0; i < m_PolygonCollider2D.Length; i ++)
			{
				if (m_PolygonCollider2D[i].OverlapPoint (position)) 
				{
					for(int j = 0; j < m_Copy_Colloder[i].m_Action.Length; j ++)
					{
						if(m_Copy_Colloder[i].m_Action[j].m_NowMove != MDirection2Direction(m_Direction))
						{
							continue;
						}
						else
						{
							if(m_Touch_Collider_Index == i)
							{
								continue;
							}
							else
							{
								m_Direction = Direction2MDirection(m_Copy_Colloder[i].m_Action[j].m_Direction);

								for(int k = 0; k < m_PolygonCollider2D.Length; k ++)
								{
									if (m_PolygonCollider2D[k].OverlapPoint (position)) 
									{
										for(int l = 0; l < m_Copy_Colloder[k].m_Action.Length; l ++)
										{
											if(m_Copy_Colloder[k].m_Action[l].m_NowMove != MDirection2Direction(m_Direction))
											{
												continue;
											}
											else
											{
												if(i == k)
												{
													continue;
												}
												else
												{
													m_Touch_Collider_Index = k;
													break;
												}
											}
										}
									}
								}
								// Stops scanning this area's actions after one transition. The
								// outer loop still visits later areas, which test against the
								// updated direction.
								break;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Repeat-touch hit test. For each area that contains the point, the first action whose
		/// m_NowMove equals the current direction sets m_Direction to that action's m_Direction and
		/// marks the area as touched, so staying inside it does not fire it again. The outer loop
		/// keeps going, so a later overlapping area can chain a further transition in the same
		/// call. Example: direction Left, area 2 with an action from Left to Top gives Up and index
		/// 2.
		/// </summary>
		public virtual void OnInput_Enable(Vector3 position)
		{
			m_TouchPosition = position;
			m_Direction = GameUIManager.Instance.m_Controller.m_Move.m_Direction;

			for(int i = 0; i < m_PolygonCollider2D.Length; i ++)
			{
				if (m_PolygonCollider2D[i].OverlapPoint (position)) 
				{
					for(int j = 0; j < m_Copy_Colloder[i].m_Action.Length; j ++)
					{
						if(m_Copy_Colloder[i].m_Action[j].m_NowMove != MDirection2Direction(m_Direction))
						{
							continue;
						}
						else
						{
							if(m_Touch_Collider_Index == i)
							{
								continue;
							}
							else
							{
								m_Direction = Direction2MDirection(m_Copy_Colloder[i].m_Action[j].m_Direction);
								m_Touch_Collider_Index = i;
								break;
							}
						}
					}
				}
			}
		}

		public virtual void OnInput_Disable(Vector3 position)
		{
			m_TouchPosition = Vector3.zero;

			// Puts every polygon back to its configured outline from m_Collider.
			for(int i = 0; i < m_PolygonCollider2D.Length; i ++)
			{
				m_PolygonCollider2D[i].points = m_Collider[i].m_AreaPath;
			}

			m_Direction = MDirection.Direction.None;
			m_Touch_Collider_Index = -1;

			m_Transform.localScale = Vector3.one * m_Default_Scale;
		}

		public MDirection.Direction Get_Direction()
		{
			return m_Direction;
		}

		public float Get_Angle()
		{
			return 0;
		}

		/// <summary>
		/// Maps MDirection to the area enum: Up and Down become Top and Bottom, and the diagonals
		/// use the area enum's names. Any value not listed yields None.
		/// </summary>
		private Collider.Direction MDirection2Direction(MDirection.Direction mdirection)
		{
			Collider.Direction direction = Collider.Direction.None;

			switch(mdirection)
			{
				case MDirection.Direction.None:
					direction = Collider.Direction.None;
					break;

				case MDirection.Direction.Left:
					direction = Collider.Direction.Left;
					break;

				case MDirection.Direction.Up:
					direction = Collider.Direction.Top;
					break;

				case MDirection.Direction.Right:
					direction = Collider.Direction.Right;
					break;

				case MDirection.Direction.Down:
					direction = Collider.Direction.Bottom;
					break;

				case MDirection.Direction.LeftUp:
					direction = Collider.Direction.Left_Top;
					break;

				case MDirection.Direction.RightUp:
					direction = Collider.Direction.Top_Right;
					break;

				case MDirection.Direction.LeftDown:
					direction = Collider.Direction.Bottom_Left;
					break;

				case MDirection.Direction.RightDown:
					direction = Collider.Direction.Right_Bottom;
					break;
			}

			return direction;
		}

		/// <summary>
		/// Inverse of MDirection2Direction; any value not listed yields None.
		/// </summary>
		private MDirection.Direction Direction2MDirection(Collider.Direction direction)
		{
			MDirection.Direction mdirection = MDirection.Direction.None;

			switch(direction)
			{
				case Collider.Direction.None:
					mdirection = MDirection.Direction.None;
					break;

				case Collider.Direction.Left:
					mdirection = MDirection.Direction.Left;
					break;

				case Collider.Direction.Top:
					mdirection = MDirection.Direction.Up;
					break;

				case Collider.Direction.Right:
					mdirection = MDirection.Direction.Right;
					break;

				case Collider.Direction.Bottom:
					mdirection = MDirection.Direction.Down;
					break;

				case Collider.Direction.Left_Top:
					mdirection = MDirection.Direction.LeftUp;
					break;

				case Collider.Direction.Top_Right:
					mdirection = MDirection.Direction.RightUp;
					break;

				case Collider.Direction.Bottom_Left:
					mdirection = MDirection.Direction.LeftDown;
					break;

				case Collider.Direction.Right_Bottom:
					mdirection = MDirection.Direction.RightDown;
					break;
			}

			return mdirection;
		}

		void Refresh()
		{
			Refresh_Transform();
			Refresh_Collider();
		}

		void Refresh_Transform()
		{
			// Rotates the whole pad, including the child polygons, by the move angle from the
			// controller options.
			m_Transform.localRotation = Quaternion.Euler(0, 0, GameUIManager.Instance.m_Controller.m_Option.m_Move.m_Angle);
		}

		void Refresh_Collider()
		{
			for(int i = 0; i < m_Collider.Length; i ++)
			{
				// Children are named by area index ("0", "1", ...), so a repeat Refresh finds and
				// reuses them instead of adding more.
				string name = string.Format("{0}",i);
				Transform child = m_Transform.FindChild(name);
				if(child == null)
				{
					// Creates a new child with an identity local transform, so its polygon points
					// lie in the pad's local space.
					GameObject gameObject = new GameObject();
					child = gameObject.transform;
					m_PolygonCollider2D[i] = gameObject.AddComponent<PolygonCollider2D>();
					gameObject.name = string.Format("{0}",i);

					child.SetParent(m_Transform);
					child.localPosition = Vector3.zero;
					child.localRotation = Quaternion.identity;
					child.localScale = Vector3.one;
				}
				else
				{
					// An existing child must already carry a PolygonCollider2D; GetComponent
					// returns null otherwise.
					m_PolygonCollider2D[i] = child.GetComponent<PolygonCollider2D>();
				}

				m_PolygonCollider2D[i].points = m_Collider[i].m_AreaPath;
			}
		}
	}
}
