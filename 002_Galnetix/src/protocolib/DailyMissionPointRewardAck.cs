/*
 * Ack payload with updated mission info plus the items and treasures granted for a point reward.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class DailyMissionPointRewardAck : Ack
		{	
			public DailyMissionInfoRecord daily_missioninfo;
			public UserItemRecord[] rewarditems;
			public TreasureRecord[] treasures;
			
			
		}
}
