using UnityEngine;
using bnb;
using LitJson;
using MessagePack;

namespace protocolib
{
		/// <summary>
		/// Reply with the stage records that result.
		/// </summary>
		public class GameCheatStageAck : Ack
		{	
			public StageRecord[] stages;
		}
}
