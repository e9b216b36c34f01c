/*
 * Holds search nodes and visited flags for a rectangle of world cells spanning m_startPoint to
 * m_endPoint inclusive. World points are turned into local indices by subtracting m_startPoint.
 * Only IsOutRange checks bounds, so callers should use it before the other accessors.
 */
using UnityEngine;
using PririRix;

namespace PririRix
{
    public class MPathWorld
    {
        public Point2D m_startPoint;
        public Point2D m_endPoint;
        public int m_width;
        public int m_height;
        /// <summary>
        /// The array uses local indices (point minus m_startPoint), not world coordinates.
        /// </summary>
        private MSearchNode[,] m_worldPath; // 인덱스를 주의해야돼.
        private bool[,] m_isCheckMap;
        public MPathWorld(Point2D startPoint, Point2D endPoint)
        {
            m_startPoint = startPoint;
            m_endPoint = endPoint;

            // Both corners are included: a start of (2,3) and an end of (5,4) give a width of 4
            // and a height of 2.
            m_width = m_endPoint.X - m_startPoint.X + 1;
            m_height = m_endPoint.Y - m_startPoint.Y + 1;
            m_worldPath = new MSearchNode[m_width, m_height];
            m_isCheckMap = new bool[m_width, m_height];
        }

        public bool IsCheckPosition(Point2D point)
        {
            // This reads the visited flag that only Save sets.
            var localPos = point - m_startPoint;
            return m_isCheckMap[localPos.X, localPos.Y];
        }

        public bool IsOutRange(Point2D point)
        {
            var localPos = point - m_startPoint;
            if (localPos.X < 0 || localPos.X >= m_width || localPos.Y < 0 || localPos.Y >= m_height) return true;
            return false;
        }

        public MSearchNode GetPath(Point2D point)
        {
            var localPos = point - m_startPoint;
            return m_worldPath[localPos.X, localPos.Y];
        }

        /// <summary>
        /// Save marks the cell as visited and stores the node, then returns the node so the caller
        /// can use it inline.
        /// </summary>
        public MSearchNode Save(Point2D point, MSearchNode path)
        {
            var localPos = point - m_startPoint;
            m_isCheckMap[localPos.X, localPos.Y] = true;
            m_worldPath[localPos.X, localPos.Y] = path;
            return path;
        }
  

    }
}
