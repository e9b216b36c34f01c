/*
 * Plain settings for a balloon AI: two timing values, a per-shot flag, a skin id, a water range,
 * and patterns that each pair an object index with integer X and Y values.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class AIBalloon
		{
			public class Pattern
			{
				public int m_ObjectIndex;
				public int m_X;
				public int m_Y;
			}

			public float m_Section;
			public float m_TimeInterval;
			public int m_SkinID;
			public int m_WaterRange;
			public bool m_IntervalPerShot;

			public Pattern[] m_Pattern;

			public AIBalloon( )
			{
				this.m_Section = 0.0f;
				this.m_TimeInterval = 0.0f;
				this.m_SkinID = 0;
				this.m_WaterRange = 0;
				this.m_IntervalPerShot = false;
				// Starts as an empty array rather than null, so Length can be read on a fresh
				// instance.
				this.m_Pattern = new Pattern[0];
			}
		}
	}
}
