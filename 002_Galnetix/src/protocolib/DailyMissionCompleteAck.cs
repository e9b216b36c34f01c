/*
 * Ack payload with mission info, the mission list, one reward item and RewardPoint.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class DailyMissionCompleteAck : Ack
		{	
			public DailyMissionInfoRecord daily_missioninfo;
			public DailyMissionRecord[] daily_missions; 			
			public UserItemRecord rewarditem;
			public short RewardPoint;
			
			
		}
}
