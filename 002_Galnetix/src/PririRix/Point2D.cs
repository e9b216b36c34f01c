using System.Collections.Generic;
using UnityEngine;
using PririRix;

/// <summary>
/// A cell on the map grid. Equality and the hash go by X and Y, so two points on the same cell
/// match as dictionary keys and in List.Contains.
/// </summary>
public class Point2D
{
	public int X;
	public int Y;

	public Point2D()
	{
	}

	public Point2D(int x, int y)
	{
		X = x;
		Y = y;
	}

	/// <summary>
	/// The cast truncates toward zero, so (2.9, -1.7) becomes (2, -1).
	/// </summary>
	public Point2D(Vector2 vector)
	{
		X = (int)vector.x;
		Y = (int)vector.y;
	}

	/// <summary>
	/// A new (0, 0) each time, so a caller may change it.
	/// </summary>
	public static Point2D zero
	{
		get { return new Point2D(0, 0); }
	}

	public void Set(int x, int y)
	{
		X = x;
		Y = y;
	}

	public int GetDistanceSquared(Point2D point)
	{
		int dx = X - point.X;
		int dy = Y - point.Y;
		return dx * dx + dy * dy;
	}

	/// <summary>
	/// The point of points nearest to this one, leaving out those closer than minDistance; null
	/// when none is left. Of equally near points the first in the list wins.
	/// </summary>
	public Point2D GetShortDistance(List<Point2D> points, int minDistance = 0)
	{
		Point2D nearest = null;
		int nearestDistance = int.MaxValue;
		for (int i = 0; i < points.Count; i++)
		{
			int distance = GetDistanceSquared(points[i]);
			if (distance < minDistance * minDistance || distance >= nearestDistance)
				continue;

			nearest = points[i];
			nearestDistance = distance;
		}
		return nearest;
	}

	public static Vector2 GetVector(Point2D point)
	{
		return new Vector2(point.X, point.Y);
	}

	/// <summary>
	/// Adds the centre and its four neighbours (up, right, down, left) to points.
	/// </summary>
	public static void GetFivePointFromCenter(Point2D center, ref List<Point2D> points)
	{
		if (points == null) points = new List<Point2D>();

		points.Add(new Point2D(center.X, center.Y));
		for (int i = 0; i < 4; i++)
		{
			points.Add(center + (MDirection.Direction)i);
		}
	}

	/// <summary>
	/// Adds the centre and the eight cells around it to points.
	/// </summary>
	public static void GetNinePointFromCenter(Point2D center, ref List<Point2D> points)
	{
		if (points == null) points = new List<Point2D>();

		for (int y = -1; y <= 1; y++)
		{
			for (int x = -1; x <= 1; x++)
			{
				points.Add(new Point2D(center.X + x, center.Y + y));
			}
		}
	}

	public static Point2D operator +(Point2D a, Point2D b)
	{
		return new Point2D(a.X + b.X, a.Y + b.Y);
	}

	public static Point2D operator -(Point2D a, Point2D b)
	{
		return new Point2D(a.X - b.X, a.Y - b.Y);
	}

	public static Point2D operator *(Point2D a, int scale)
	{
		return new Point2D(a.X * scale, a.Y * scale);
	}

	/// <summary>
	/// The neighbouring cell in that direction; None gives the same cell.
	/// </summary>
	public static Point2D operator +(Point2D a, MDirection.Direction direction)
	{
		return a + MDirection.GetPoint(direction);
	}

	/// <summary>
	/// The neighbouring cell against that direction.
	/// </summary>
	public static Point2D operator -(Point2D a, MDirection.Direction direction)
	{
		return a - MDirection.GetPoint(direction);
	}

	public static bool operator ==(Point2D a, Point2D b)
	{
		if (ReferenceEquals(a, b)) return true;
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
		return a.X == b.X && a.Y == b.Y;
	}

	public static bool operator !=(Point2D a, Point2D b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		Point2D point = obj as Point2D;
		return !ReferenceEquals(point, null) && X == point.X && Y == point.Y;
	}

	public override int GetHashCode()
	{
		return X * 397 ^ Y;
	}

	public override string ToString()
	{
		return "(" + X + ", " + Y + ")";
	}
}
