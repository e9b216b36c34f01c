/*
 * Integer 2D point built on Point2D that caches a text form "X, Y" and that text's hash, and
 * recomputes both whenever a coordinate changes. Equality, GetHashCode and the int conversion use
 * the cached hash. Save writes X and then Y, the order in which the DataManager constructor reads
 * them.
 */
using System;
using UnityEngine;

namespace GalvaTor
{
    public class Point : Point2D
    {
        private string sInfoString;
        private int iInfoHash;

        public Point()
        {
            iX = 0;
            iY = 0;

            Init();
        }

        public Point(Vector2 vector2)
        {
            // The casts truncate toward zero, so (1.9, -1.9) becomes (1, -1).
            iX = (int)vector2.x;
            iY = (int)vector2.y;

            Init();
        }

        public Point(int x, int y)
        {
            iX = x;
            iY = y;

            Init();
        }

        public Point(DataManager datamanager, int ver)
        {
            iX = datamanager.readInt();
            iY = datamanager.readInt();

            Init();
        }

        public static Point2D PointToPoint2D(Point point)
        {
            return new Point2D(point.X, point.Y);
        }

        public override bool Equals(object obj)
        {
            if (System.Object.ReferenceEquals(null, obj) == true)
            {
                return false;
            }

            if (System.Object.ReferenceEquals(this, obj) == true)
            {
                return true;
            }

            // The runtime types must match exactly, so a subclass instance never equals a plain
            // Point. After that, the cast uses the hash comparison of operator ==.
            return this.GetType() == obj.GetType() && this == (Point)obj;
        }

        public override int GetHashCode()
        {
            return iInfoHash;
        }

        public void Save(DataManager datamanager, int ver)
        {
            datamanager.Write(iX);
            datamanager.Write(iY);
        }

        /// <summary>
        /// Must run after every coordinate change, or the text and hash go stale. The iX and iY
        /// setters call it, but assigning X or Y directly skips it. For (3, -4) the text is "3,
        /// -4".
        /// </summary>
        private void Init()
        {
            sInfoString = X + ", " + Y;
            iInfoHash = sInfoString.GetHashCode();
        }

        public int iX
        {
            get
            {
                return X;
            }
            set
            {
                X = value;

                Init();
            }
        }

        public int iY
        {
            get
            {
                return Y;
            }
            set
            {
                Y = value;

                Init();
            }
        }

        public static implicit operator int(Point a)
        {
            return a.iInfoHash;
        }

        public static bool operator ==(Point a, Point b)
        {
            if (System.Object.ReferenceEquals(a, null) == false &&
                System.Object.ReferenceEquals(b, null) == false)
            {
                return a.iInfoHash == b.iInfoHash;
            }
            else
            {
                return System.Object.ReferenceEquals(a, b);
            }
        }

        public static bool operator !=(Point a, Point b)
        {
            if (System.Object.ReferenceEquals(a, null) == false &&
                System.Object.ReferenceEquals(b, null) == false)
            {
                return a.iInfoHash != b.iInfoHash;
            }
            else
            {
                return !System.Object.ReferenceEquals(a, b);
            }
        }
    }
}
