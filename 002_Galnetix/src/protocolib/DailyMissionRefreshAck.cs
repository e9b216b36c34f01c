/*
 * Ack payload with the refreshed mission list and info, plus the uselucci and usecash amounts.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class DailyMissionRefreshAck : Ack
		{	
			
			public DailyMissionRecord[] daily_missions; 
			public DailyMissionInfoRecord daily_missioninfo;
			public int uselucci;
			public int usecash;
			
			
			
		}
}
