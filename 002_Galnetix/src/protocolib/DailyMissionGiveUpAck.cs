/*
 * Ack payload returning only the daily mission list.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class DailyMissionGiveUpAck : Ack
		{	
		    public DailyMissionRecord[] daily_missions; 
		}
}
