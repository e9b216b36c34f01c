/*
 * Ack payload carrying a single daily mission record.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class DailyMissionSelectAck : Ack
		{	
			public DailyMissionRecord daily_mission;	
		}
}
