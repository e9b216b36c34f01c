/*
 * Static helpers for the eight-way Direction enum. They convert a direction to a grid offset, a
 * Unity vector, an angle or an animation suffix, and convert an offset or vector back to a
 * direction. Values 0 to 3 are the cardinals in clockwise order from Up, 4 to 7 are the diagonals,
 * and None is -1. So an integer from 0 to 3 cast to Direction is always a cardinal, and None maps
 * to a zero offset or zero angle.
 */
using System;
using UnityEngine;

namespace PririRix
{
	public class MDirection
	{
		public enum Direction
		{
			None = -1,
			Up,
			Right,
			Down,
			Left,

            RightUp,
            RightDown,
            LeftDown,
            LeftUp,
		}
		
		/// <summary>
		/// GetPoint returns these same instances rather than new ones. The fields are not readonly,
		/// so reassigning one changes what GetPoint returns everywhere.
		/// </summary>
		public static Point2D m_pointNone 		= new Point2D( 0, 0 );
		public static Point2D m_pointUP   		= new Point2D( 0, 1 );
		public static Point2D m_pointRight		= new Point2D( 1, 0 );
		public static Point2D m_pointDown 		= new Point2D( 0,-1 );
		public static Point2D m_pointLeft 		= new Point2D(-1, 0 );
        public static Point2D m_pointLeftUP     = new Point2D(-1, 1 );
        public static Point2D m_pointLeftDown   = new Point2D(-1,-1 );
        public static Point2D m_pointRightUP    = new Point2D( 1, 1 );
        public static Point2D m_pointRightDown  = new Point2D( 1,-1 );

        /// <summary>
        /// The random integer is cast straight to Direction, which relies on the cardinals being 0
        /// to 3 and the diagonals 4 to 7.
        /// </summary>
        public static Direction GetRandomDirection( bool isAll )
        {
            if( isAll ) return (Direction)MSettings.Random(0, 8);
            else return (Direction)MSettings.Random(0, 4);
        }


        /// <summary>
        /// Turns 90 degrees clockwise within the same group: Up to Right to Down to Left to Up, and
        /// RightUp to RightDown to LeftDown to LeftUp to RightUp. None or any value outside the
        /// enum gives None.
        /// </summary>
        public static Direction nextDirection( Direction direction )
		{
			switch( direction )
			{
				case MDirection.Direction.Up:    	return MDirection.Direction.Right;
				case MDirection.Direction.Right:  	return MDirection.Direction.Down;
				case MDirection.Direction.Down:   	return MDirection.Direction.Left;
				case MDirection.Direction.Left:	 	return MDirection.Direction.Up;
                case MDirection.Direction.RightUp:   return MDirection.Direction.RightDown;
                case MDirection.Direction.RightDown: return MDirection.Direction.LeftDown;
                case MDirection.Direction.LeftDown:  return MDirection.Direction.LeftUp;
                case MDirection.Direction.LeftUp:    return MDirection.Direction.RightUp;
				default:	return MDirection.Direction.None;
			}
		}

		/// <summary>
		/// Returns the opposite direction, and a diagonal flips both axes, so LeftUp becomes
		/// RightDown. A value outside the enum comes back unchanged rather than as None.
		/// </summary>
		public static Direction Inverse( Direction direction )
		{
			switch( direction )
			{
				case MDirection.Direction.Up:	 	return MDirection.Direction.Down;
				case MDirection.Direction.Right:	return MDirection.Direction.Left;
				case MDirection.Direction.Down:	 	return MDirection.Direction.Up;
				case MDirection.Direction.Left:	 	return MDirection.Direction.Right;
				case MDirection.Direction.None:		return MDirection.Direction.None;
                case MDirection.Direction.LeftUp:    return MDirection.Direction.RightDown;
                case MDirection.Direction.RightUp:   return MDirection.Direction.LeftDown;
                case MDirection.Direction.LeftDown:  return MDirection.Direction.RightUp;
                case MDirection.Direction.RightDown: return MDirection.Direction.LeftUp;
				default:
					return direction;
			}
		}

        /// <summary>
        /// Maps cardinals to lowercase clip names, or capitalised ones when isFirstPoint is set,
        /// with Up as back and Down as front. None gives an empty string silently, while a diagonal
        /// also gives an empty string but logs a message.
        /// </summary>
        public static string GetMotionName( Direction direction, bool isFirstPoint = false )
        {
            if( !isFirstPoint )
            {
                 switch( direction )
                 {
                     case MDirection.Direction.Up:    return "back";
                     case MDirection.Direction.Right: return "right";
                     case MDirection.Direction.Down:  return "front";
                     case MDirection.Direction.Left:  return "left";
                     case MDirection.Direction.None:  return string.Empty;
                     default:
                         Debug.Log( direction + " : 모션 따위는 없다" );
                         return string.Empty;
                 }
            }
            else
            {
                switch( direction )
                {
                    case MDirection.Direction.Up:    return "Back";
                    case MDirection.Direction.Right: return "Right";
                    case MDirection.Direction.Down:  return "Front";
                    case MDirection.Direction.Left:  return "Left";
                    case MDirection.Direction.None:  return string.Empty;
                    default:
                        Debug.Log( direction + " : 모션 따위는 없다" );
                        return string.Empty;
                }
            }

        }

        /// <summary>
        /// Single lowercase letters, with the same mapping and the same empty-string fallbacks as
        /// GetMotionName.
        /// </summary>
        public static string GetVehicleMotionName( Direction direction )
        {
            switch( direction )
            {
                case MDirection.Direction.Up:    return "b";
                case MDirection.Direction.Right: return "r";
                case MDirection.Direction.Down:  return "f";
                case MDirection.Direction.Left:  return "l";
                case MDirection.Direction.None:  return string.Empty;
                default:
                    Debug.Log( direction + " : 모션 따위는 없다" );
                    return string.Empty;
            }
        }

        /// <summary>
        /// Single uppercase letters, otherwise the same as GetVehicleMotionName.
        /// </summary>
        public static string GetBossMotionName( Direction direction )
        {
            switch( direction )
            {
                case MDirection.Direction.Up:	return "B";
                case MDirection.Direction.Right:return "R";
                case MDirection.Direction.Down:	return "F";
                case MDirection.Direction.Left:	return "L";
                case MDirection.Direction.None: return string.Empty;
                default:
                    Debug.Log( direction + " : 모션 따위는 없다" );
                    return string.Empty;
            }
        }

        /// <summary>
        /// Grid offset with y growing upward, so Up is (0, 1) and LeftDown is (-1, -1). Unknown
        /// values give the zero point.
        /// </summary>
        public static Point2D GetPoint( Direction direction )
		{
			switch( direction )
			{
				case MDirection.Direction.Up:		return m_pointUP;
				case MDirection.Direction.Right:	return m_pointRight;
				case MDirection.Direction.Down:		return m_pointDown;
				case MDirection.Direction.Left:		return m_pointLeft;
				case MDirection.Direction.None:		return m_pointNone;
                case MDirection.Direction.LeftUp:   return m_pointLeftUP;
                case MDirection.Direction.RightUp:  return m_pointRightUP;
                case MDirection.Direction.LeftDown: return m_pointLeftDown;
                case MDirection.Direction.RightDown:return m_pointRightDown;
				default:							return m_pointNone;
			}
		}

        /// <summary>
        /// Same offsets as GetPoint but as a Vector2. Diagonals such as (1, 1) are not normalised,
        /// so their length is about 1.414.
        /// </summary>
        public static Vector2 GetVector( Direction direction )
        {
            switch( direction )
            {
                case MDirection.Direction.Up:   return Vector2.up;
                case MDirection.Direction.Right:return Vector2.right;
                case MDirection.Direction.Down: return -Vector2.up;
                case MDirection.Direction.Left: return -Vector2.right;
                case MDirection.Direction.None: return Vector2.zero;
                case MDirection.Direction.LeftUp:    return new Vector2(-1, 1);
                case MDirection.Direction.RightUp:   return new Vector2( 1, 1);
                case MDirection.Direction.LeftDown:  return new Vector2(-1,-1);
                case MDirection.Direction.RightDown: return new Vector2( 1,-1);
                default:
                    return Vector2.zero;
            }
        }

        /// <summary>
        /// Degrees counter-clockwise from the positive x axis, within -180 to 180: Right is 0, Up
        /// 90, Down -90, Left 180 and LeftUp 135.
        /// </summary>
        public static float GetAngle( Direction direction )
        {
            switch( direction )
            {
                case MDirection.Direction.Up:   return 90f;
                case MDirection.Direction.Right:return 0f;
                case MDirection.Direction.Down: return -90f;
                case MDirection.Direction.Left: return 180f;
                case MDirection.Direction.None: return 0f;
                case MDirection.Direction.LeftUp:    return 135f;
                case MDirection.Direction.RightUp:   return 45f;
                case MDirection.Direction.LeftDown:  return -135f;
                case MDirection.Direction.RightDown: return -45f;
                default:
                    return 0f;
            }
        }

		/// <summary>
		/// True only for Left and Right; a diagonal counts as neither horizontal nor vertical.
		/// </summary>
		public static bool IsHorizontal(Direction direction)
		{
			if(direction == Direction.Left ||direction == Direction.Right)
				return true;
			
			return false;
		}

		public static bool IsVertical(Direction direction)
		{			
			if(direction == Direction.Down || direction == Direction.Up)
				return true;
			
			return false;
		}

        /// <summary>
        /// Matches exact unit offsets only. (2, 0) or (0, 0) logs a message and returns None
        /// instead of being scaled down.
        /// </summary>
        public static Direction GetDirection( int x, int y )
        {
            if( x == 0 && y == 1 )    return Direction.Up;
            if( x == 0 && y == -1 )   return Direction.Down;
            if( x == 1 && y == 0 )    return Direction.Right;
            if( x == -1 && y == 0 )   return Direction.Left;
            if( x == 1 && y == 1 )    return Direction.RightUp;
            if( x == 1 && y == -1 )   return Direction.RightDown;
            if( x == -1 && y == 1 )   return Direction.LeftUp;
            if( x == -1 && y == -1 )  return Direction.LeftDown;

            Debug.Log( "GetDirection : " +  x + " , " + y);
            return Direction.None;
        }

		/// <summary>
		/// Accepts offsets of any length and returns the dominant axis, so (3, 0) gives Right and
		/// (2, -5) gives Down. It never returns a diagonal, and equal sizes such as (2, 2) give
		/// None.
		/// </summary>
		public static Direction GetDirection(Point2D point)
		{
			if(point.X == 0 && point.Y == 0)
				return Direction.None;

			if(point.X == 0)
			{
				if(point.Y > 0)
					return Direction.Up;
				else if(point.Y < 0)
					return Direction.Down;
			}
			else if(point.Y == 0)
			{
				if(point.X > 0)
					return Direction.Right;
				else if(point.X < 0)
					return Direction.Left;
			}
			else
			{
                // Recurses once with the smaller component zeroed, which always lands in one of
                // the straight cases above.
                int absX = Mathf.Abs(point.X);
                int absY = Mathf.Abs(point.Y);

                if( absX > absY )
                {
                    return MDirection.GetDirection( new Point2D( point.X, 0 ) );
                }
                else if( absX < absY )
                {
                    return MDirection.GetDirection( new Point2D( 0, point.Y ) );
                }
			}

			return Direction.None;
		}

        /// <summary>
        /// Same rule for Vector2, using exact comparisons with zero. (0.001, 1) takes the diagonal
        /// branch and then resolves to Up. vec2 is a struct copy, so zeroing a component below does
        /// not change the caller's value.
        /// </summary>
        public static Direction GetDirection(Vector2 vec2)
        {
            if(vec2.x == 0 && vec2.y == 0)
                return Direction.None;

            if(vec2.x == 0)
            {
                if(vec2.y > 0)
                    return Direction.Up;
                else if(vec2.y < 0)
                    return Direction.Down;
            }
            else if(vec2.y == 0)
            {
                if(vec2.x > 0)
                    return Direction.Right;
                else if(vec2.x < 0)
                    return Direction.Left;
            }
            else
            {
                float absX = Mathf.Abs(vec2.x);
                float absY = Mathf.Abs(vec2.y);

                if( absX > absY )
                {
                    vec2.y = 0;
                    return MDirection.GetDirection( vec2 );
                }
                else if( absX < absY )
                {
                    vec2.x = 0;
                    return MDirection.GetDirection( vec2 );
                }
            }

            return Direction.None;
        }
    }
}
