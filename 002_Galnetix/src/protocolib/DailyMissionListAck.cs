/*
 * Ack payload for the daily mission list and its counters.
 */
using System;
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class DailyMissionListAck : Ack
		{	
			/// <summary>
			/// Starts as five false flags until a deserializer replaces the array.
			/// </summary>
			public bool[] reward = new bool[5];
			public int selected;
			public int point;
			public int completed_count;
			public DateTime refresh_date;
			public int refresh_count;
			public DailyMissionRecord[] daily_missions; 
			
			
		}
}
