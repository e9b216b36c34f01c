using UnityEngine;
using bnb;
using LitJson;
using MessagePack;

namespace protocolib
{
		/// <summary>
		/// Reply with the mission list after giving one up.
		/// </summary>
		public class DailyMissionGiveUpAck : Ack
		{	
		    public DailyMissionRecord[] daily_missions; 
		}
}
