/*
 * Request body naming a uid and a stage_id; it does not derive from Ack.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameCheatStageReq
		{	
			public string uid;
			public int stage_id;
		}
}
