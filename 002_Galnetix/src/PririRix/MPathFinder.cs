/*
 * Best-first search over an MWorld using four cardinal steps, each costing DirectionCost, plus the
 * squared distance to the goal as the estimate. Both public entry points search backwards from the
 * destination to the requested start. The returned node is therefore at the start cell and links
 * through the nodes it was expanded from toward the destination. FindPathManyTimes also works
 * inside an MPathWorld window and reuses paths already saved there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PririRix
{
	public static class MPathFinder
	{
		public static int DirectionCost = 1;
		
		public static MDirection.Direction[] surrounding = new MDirection.Direction[] {
			MDirection.Direction.Up,
			MDirection.Direction.Right,
			MDirection.Direction.Down,
			MDirection.Direction.Left
		};
		
		public static MSearchNode FindPathManyTimes
		(
			MWorld world,
			ref MPathWorld pathWorld,
			Point2D start,
			Point2D end,
			int canMoveCollider
		)
		{
			// Swaps start and end for the reversed search, then passes the result through
			// pathWorld.Save under end and returns what Save gives back.
			return pathWorld.Save(end, FindPathManyTimesReversed( world, ref pathWorld, end, start, canMoveCollider ));
		}
		
		/// <summary>
		/// 목표지점으로 가는 최단 경로를 반환한다. 하나에서 여러곳을 찾기 때문에 프로토콜로 순서를 정해놨다.
        /// 먼저 목표위치로 길을 찾아있으면 전체 길을 반환하고 종료하는, 다중으로 길을 찾을수 있게 만들어 놨다
		/// </summary>
		/// <param name="start">목표지점</param>
		/// <param name="end">탈출조건</param>
		/// <param name="canMoveCollider">길찾기 셋팅 </param>
		private static MSearchNode FindPathManyTimesReversed
		(
			MWorld world,
			ref MPathWorld pathWorld,
			Point2D start,
			Point2D end,
			int canMoveCollider
		)
		{
			if( !world.PositionIsFree( start.X, start.Y, canMoveCollider) )
			{
				return pathWorld.Save(start, null);
			}
			
			MSearchNode currentNode = new MSearchNode(start, 0, 0, null);
			MMinHeap heap = new MMinHeap();
			heap.Add(currentNode);
			
			//만들어준다
			int width = pathWorld.m_width;
			int height = pathWorld.m_height;
			bool[,] calculated = new bool[width, height];
			// The visited array covers only the pathWorld window, so coordinates are shifted by
			// m_startPoint. With m_startPoint (10, 4), cell (12, 5) is index [2, 1].
			calculated[start.X-pathWorld.m_startPoint.X, start.Y-pathWorld.m_startPoint.Y] = true;
			
			while(heap.HasNext())
			{
				MSearchNode node = heap.ExtractFirst();
				
				//찾아야 하는 위치가 한칸차이나는 거리면
				if(node.position.GetDistanceSquared(end) < 1)	
				{
					// Integer squared distance below 1 only happens on the end cell itself.
					return node;
				}
				
				Point2D position = node.position ;
				// A cell that already has a saved path stops the search, returning that path
				// joined to this node's predecessors through AddTailCopy.
				if( pathWorld.IsCheckPosition(position) )
				{
					//이미 간길을 가져온것이니 메모리 아낌.
					MSearchNode pathNode = pathWorld.GetPath(position);
					return pathNode.AddTailCopy(node.next);
				}
				
				for(int i = 0; i < surrounding.Length; i++)
				{
					MDirection.Direction direction = surrounding[i];
					Point2D newPosition = node.position + direction;
					
					if( pathWorld.IsOutRange(newPosition) )
						continue;

					// A neighbour whose saved result is null is skipped. One with a saved path
					// stays eligible, so the search can reach it and reuse it.
					if( pathWorld.IsCheckPosition(newPosition) )
					{
						MSearchNode storedPath = pathWorld.GetPath(newPosition);
						
						if( storedPath == null )
							continue;
					}
						
					// A cell is queued at most once, because calculated is set as soon as the cell
					// is queued. The end cell always passes the position check.
					if( world.PositionIsFree( newPosition, canMoveCollider, end )
                        && !calculated[newPosition.X-pathWorld.m_startPoint.X, newPosition.Y-pathWorld.m_startPoint.Y]
					    && world.DirectionIsFree(node.position, direction, canMoveCollider) )
					{
						calculated[newPosition.X-pathWorld.m_startPoint.X, newPosition.Y-pathWorld.m_startPoint.Y] = true;

                        // A node with pathCost 2 stepping onto a cell offset (3, 1) from end gets
                        // pathCost 3 and cost 3 + 9 + 1 = 13.
                        int pathCost = node.pathCost + DirectionCost;	//길비용
                        int cost = pathCost + newPosition.GetDistanceSquared(end);	//총 비용
						
                        MSearchNode newNode = new MSearchNode(newPosition, cost, pathCost, node);
						heap.Add(newNode);
                    }
				}
				
			}
			
			return null;
		}
		
		/// <summary>
		/// With a forceMoveArea, a destination outside it returns null at once, and every step of
		/// the search must stay inside the area.
		/// </summary>
		public static MSearchNode FindPath
		(
			MWorld world,
			Point2D start,
			Point2D end,
			int canMoveCollider = 0,
            List<Point2D> forceMoveArea = null
		)
		{
            // 무브타입때문에 강제로 갈 수있는 곳만 이동 관련한 예쩌미니 처리
            if( forceMoveArea != null )
            {
                if( !forceMoveArea.Contains( end ) )
                {
                    return null;
                }
            }

            return FindPathReversed(world, end, start, canMoveCollider, forceMoveArea);
        }
		
		/// <summary>
		/// 목표지점으로 가는 최단 경로를 반환한다. 모든 방향으로 전부다 찾아 본다.
		/// </summary>
		/// <param name="start">목표지점</param>
		/// <param name="end">탈출조건</param>
		/// <param name="canMoveCollider">길찾기 셋팅</param>
		private static MSearchNode FindPathReversed
		(
			MWorld world,
			Point2D start,
			Point2D end,
			int canMoveCollider,
            List<Point2D> forceMoveArea
		)
		{
			// Only the destination must be free here. The caller's start is passed as end below,
			// so PositionIsFree accepts it even when occupied.
			if(!world.PositionIsFree(start.X, start.Y, canMoveCollider))
			{
				return null;
			}
			
			MSearchNode currentNode = new MSearchNode(start, 0, 0, null);
			MMinHeap heap = new MMinHeap();
			heap.Add(currentNode);
			
			// Sized from the static MWorld dimensions, which the most recent MWorld constructor
			// set.
			int width = MWorld.m_width;
			int height = MWorld.m_height;
			bool[,] calculated = new bool[width, height];
			calculated[start.X, start.Y] = true;
			
			while(heap.HasNext())
			{
				MSearchNode node = heap.ExtractFirst();
				
				if(node.position.GetDistanceSquared(end) < 1)	//한칸차이
				{
					return node;
				}
			
                for( int i = 0 ; i < surrounding.Length ; i++ )
				{
                    MDirection.Direction direction = surrounding[i];
					Point2D newPosition = node.position + direction;

                    // 무브타입때문에 강제로 갈 수있는 곳만 갈 수 있다
                    if (forceMoveArea != null)
                    {
                        if (!forceMoveArea.Contains(newPosition))
                        {
                            continue;
                        }
                    }
						
					if( world.PositionIsFree( newPosition, canMoveCollider, end ) && !calculated[newPosition.X, newPosition.Y]
						&& world.DirectionIsFree(node.position, direction, canMoveCollider) )
					{
						calculated[newPosition.X, newPosition.Y] = true;
						
						int pathCost = node.pathCost + DirectionCost;	//길비용
						int cost = pathCost + newPosition.GetDistanceSquared(end);	//총 비용
						
						MSearchNode newNode = new MSearchNode(newPosition, cost, pathCost, node);
						heap.Add(newNode);
					}
				}
				
			}
			return null;
		}
	}
}
