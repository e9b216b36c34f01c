/*
 * Ack payload for a chapter reward: granted items, treasures, and the chapter and reward values.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class ChapterRewardAck : Ack
		{	
			public UserItemRecord[] rewarditems;
            public TreasureRecord[] treasures;
            public int chapter;
            public int reward;
		}
}
