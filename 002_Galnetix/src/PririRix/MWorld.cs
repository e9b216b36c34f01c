/*
 * Grid of collision bitmasks: one int per cell for what occupies it, and four per cell for what
 * blocks leaving it in each cardinal direction. The Mark methods set or clear the given bits. The
 * IsFree checks pass only if every bit set in the cell is also in canMoveCollider, so the mask
 * lists what a mover may pass through.
 */
namespace PririRix
{
	public class MWorld
	{
		private int[,] worldBlocked;				//Bit마스크 처리  x,y 존재의 유무
		private int[,,] worldDirectionBlocked;	//Bit마스크 처리  x,y,MDirection방향(int)


		/// <summary>
		/// Static, so every instance shares one size and the last constructed world sets it.
		/// </summary>
		public static int m_width;
		public static int m_height;

		public MWorld (int width, int height)
		{
			m_width = width;
			m_height = height;
			
			worldBlocked = new int[width, height];
			worldDirectionBlocked = new int[width, height, 4];
		}

		public void MarkPosition(Point2D position, int canMoveCollider, bool value)
		{
            if( value )
            {
                worldBlocked[position.X,position.Y] = worldBlocked[position.X,position.Y] | canMoveCollider;
            }
            else
            {
                worldBlocked[position.X,position.Y] = worldBlocked[position.X,position.Y] & ~canMoveCollider;
            }
		}

		/// <summary>
		/// No range check here, unlike PositionIsFree, so callers must pass in-world positions.
		/// </summary>
		public int PositionBlock(Point2D position)
		{
			return worldBlocked[position.X, position.Y];
		}
		
		public int DirectionBlock(Point2D position, MDirection.Direction direction)
		{
			return DirectionBlock(position.X, position.Y, direction);
		}
		
		public int DirectionBlock(int x, int y, MDirection.Direction direction)
		{
			return this.worldDirectionBlocked[x,y, (int)direction];
		}

        public bool PositionIsFree( Point2D position, int canMoveCollider, Point2D noCheckPositon )
        {
            // 목표주변 못가게 체크함... 근데 이거때문에 길이 없는 곳이 열린다 이걸 빼면 다시 성능 저하가 될 수 있음... 
            if( position == noCheckPositon )
            {
                return true;
            }

            return PositionIsFree( position.X, position.Y, canMoveCollider );
        }

		
		public bool PositionIsFree(int x, int y, int canMoveCollider)
		{
			if (!IsinWorld(x, y)) 
			{
				return false;
			}

			// A cell holding 5 with mask 4 gives 5 | 4 = 5, which is not 4, so the cell is
			// blocked. Mask 7 gives 7, so the mover may pass.
			return ( canMoveCollider | worldBlocked[x, y] ) == canMoveCollider;
		}
		
		/// <summary>
		/// Marks the edge from both sides, giving the neighbour the same bits in the opposite
		/// direction. A neighbour outside the world is skipped by the int overload.
		/// </summary>
		public void MarkDirection( Point2D position, MDirection.Direction direction, int canMoveCollider, bool value )
		{
			MarkDirection(position.X, position.Y, direction, canMoveCollider, value);
			
			//역방향도 쉽게 검사하기 위해서 막는다.
			Point2D point = position + direction;
			MarkDirection(point.X, point.Y, MDirection.Inverse(direction), canMoveCollider, value);
		}
		
		public void MarkDirection(int x, int y, MDirection.Direction direction, int canMoveCollider, bool value)
		{
			if(!IsinWorld(x, y))
				return;

            if( value )
            {
                worldDirectionBlocked[x,y,(int)direction] = worldDirectionBlocked[x,y,(int)direction] | canMoveCollider;
            }
            else
            {
                worldDirectionBlocked[x,y,(int)direction] = worldDirectionBlocked[x,y,(int)direction] & ~canMoveCollider;
            }
		}
		
		public bool DirectionIsFree( Point2D position, MDirection.Direction direction, int canMoveCollider )
		{
			return DirectionIsFree(position.X, position.Y, direction, canMoveCollider);
		}
		
		public bool DirectionIsFree(int x, int y, MDirection.Direction direction, int canMoveCollider)
		{
			if(!IsinWorld(x, y))
				return false; 
			
			return ( canMoveCollider | worldDirectionBlocked[x, y, (int)direction] ) == canMoveCollider;
		}
		
		public bool IsinWorld(int x, int y)
		{
			if( x < 0 || x >= m_width || y < 0 || y >= m_height )
				return false;
			
			return true;
		}
	}
}
