/*
 * Ack payload carrying an array of StageRecord entries.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameCheatStageAck : Ack
		{	
			public StageRecord[] stages;
		}
}
