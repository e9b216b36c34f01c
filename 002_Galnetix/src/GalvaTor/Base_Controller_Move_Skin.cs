/*
 * Positions a controller skin under a UI parent and moves it toward input positions according to a
 * follow option. Init stretches the rect to fill the parent, applies a uniform scale and remembers
 * the starting world position. OnListener_Enable clamps the input against that position and moves
 * the skin, while OnListener_Disable snaps it back to its local origin and re-records the start.
 * Subclasses react through the three OnInput hooks.
 */
using UnityEngine;

namespace GalvaTor
{
	public class Base_Controller_Move_Skin : Base_MonoBehaviour
	{
		private Controller.Option.Follow m_Follow;
		private Vector2 m_Default_Position;

		public Base_Controller_Move_Skin ()
		:base()
		{
		}

		public virtual void Init( Transform parent, float scale, Controller.Option.Follow follow)
		{
			base.Init( parent);

			Util.m_Instance.Set_RectTransform_Default_Stretch( m_RectTransform);
			Util.m_Instance.Set_RectTransform_Rect( m_RectTransform, 0, 0, 0, 0);
			Util.m_Instance.Set_RectTransform_Scale( m_RectTransform, new Vector2( 1, 1) * scale);

			m_Default_Position = m_Transform.position;
			m_Follow = follow;
		}

		public virtual void OnInput_Enable_First( Vector3 position)
		{
			
		}

		public virtual void OnInput_Enable( Vector3 position)
		{
		}

		public virtual void OnInput_Disable( Vector3 position)
		{
		}

		public void OnListener_Enable( Vector2 position, bool first)
		{
			Vector2 newPosition = position;

			if( m_Follow.m_Type != EnumController.Follow.None)
			{
				// A negative limit disables clamping. Otherwise the input is pulled to within
				// limit plus maintain of the default position; for example, limit 50 and maintain
				// 10 cap it at 60 units away.
				if( m_Follow.m_Limit > -1)
				{
					newPosition = Vector2.MoveTowards( m_Default_Position, newPosition, m_Follow.m_Limit + m_Follow.m_Maintain);
				}
			}

			if( first == true)
			{
				// With first-center enabled, the first touch becomes the new default position, but
				// only after the clamp above has already used the old one.
				if( m_Follow.m_Enable_First_Center == true)
				{
					m_Default_Position = position;
				}
			}

			Set_Follow( m_Transform.position, newPosition);

			if( first == true)
			{
				OnInput_Enable_First( newPosition);
			}
			else
			{
				OnInput_Enable( newPosition);
			}
		}

		public void OnListener_Disable( Vector2 position)
		{
			OnInput_Disable( position);
			m_Transform.localPosition = Vector2.zero;
			m_Default_Position = m_Transform.position;
		}

		private void Set_Follow( Vector2 position, Vector2 target_position)
		{
			// Only Follow.All moves the skin; any other follow type leaves the transform where it
			// is.
			switch( m_Follow.m_Type)
			{
			case EnumController.Follow.All:
				if (Vector2.Distance( m_Transform.position, target_position) >= m_Follow.m_Out)
				{
					position = target_position + Vector2.ClampMagnitude( position - target_position, m_Follow.m_Maintain);
				}

				if( m_Follow.m_Enable_First_Center == true)
				{
					m_Transform.position = m_Default_Position;

					Vector2 position_temp = m_Transform.localPosition;
					m_Transform.localPosition = position_temp;

					m_Default_Position = m_Transform.position;
				}
				else
				{
					if( m_Follow.m_Limit < 0)
					{
						m_Transform.position = position;
					}
					else
					{
						m_Transform.position = Vector2.MoveTowards( m_Default_Position, position, m_Follow.m_Limit);
					}
				}

				break;
			}
		}
	}
}
