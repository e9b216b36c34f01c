/*
 * Holds one snapshot of an AI mover: a 2D position, current and previous speed, current and
 * previous direction names, a state name and two line endpoints. The constructors differ only in
 * where the position comes from: two floats, a Vector3 whose z is dropped, or a Vector2. The copy
 * constructor duplicates an existing snapshot.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class AIController
		{
			//- Info
			public float m_X;
			public float m_Y;
			public float m_Speed;
			/// <summary>
			/// Stored separately from m_Speed, and nothing in this class updates one from the
			/// other.
			/// </summary>
			public float m_Speed_Old;

			public string m_Direction_Before;
			public string m_Direction;
			public string m_State;

			public Vector3 m_Line_Start;
			public Vector3 m_Line_End;

			//- Insert

            public AIController()
            {
                m_X = 0;
                m_Y = 0;
                m_Speed = 0;
                m_Speed_Old = 0;
                // The strings start empty rather than null, so ToString and comparisons work on a
                // fresh instance.
                m_Direction_Before = string.Empty;
                m_Direction = string.Empty;
                m_State = string.Empty;
            }

            /// <summary>
            /// Copies the scalar and string fields only. m_Line_Start and m_Line_End stay at
            /// Vector3.zero in the copy, and a null argument throws NullReferenceException.
            /// </summary>
            public AIController(AIController aicontroller)
            {
                this.m_Speed = aicontroller.m_Speed;
                this.m_Speed_Old = aicontroller.m_Speed_Old;
                this.m_X = aicontroller.m_X;
                this.m_Y = aicontroller.m_Y;
                this.m_Direction_Before = aicontroller.m_Direction_Before;
                this.m_Direction = aicontroller.m_Direction;
                this.m_State = aicontroller.m_State;
            }

            public AIController(float x, float y, float speed, float speedold, string directionbefore, string direction, string state)
            {
                this.m_X = x;
                this.m_Y = y;
                this.m_Speed = speed;
                this.m_Speed_Old = speedold;
                this.m_Direction_Before = directionbefore;
                this.m_Direction = direction;
                this.m_State = state;
            }

            public AIController(Vector3 vector3, float speed, float speedold, string directionbefore, string direction, string state)
            {
                // Only x and y are read. For example, (3, 4, 9) gives X 3 and Y 4, and the 9 is
                // discarded.
                this.m_X = vector3.x;
                this.m_Y = vector3.y;
                this.m_Speed = speed;
                this.m_Speed_Old = speedold;
                this.m_Direction_Before = directionbefore;
                this.m_Direction = direction;
                this.m_State = state;
            }
            public AIController(Vector2 vector2, float speed, float speedold, string directionbefore, string direction, string state)
            {
                this.m_X = vector2.x;
                this.m_Y = vector2.y;
                this.m_Speed = speed;
                this.m_Speed_Old = speedold;
                this.m_Direction_Before = directionbefore;
                this.m_Direction = direction;
                this.m_State = state;
            }
            public override string ToString()
            {
                // Leaves out m_Direction_Before and the line endpoints, so two instances that
                // differ only in those fields print the same.
                return string.Format("AIController - X : {0}, Y : {1}, Speed : {2}, Speed Old : {3}, Direction : {4}, State : {5}", m_X, m_Y, m_Speed, m_Speed_Old, m_Direction, m_State);
            }
		}
	}
}
