/*
 * Ack payload with a success flag, enhance_mileage and enhance_lucci.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class EnhanceItemAck : Ack
		{	
			public int enhance_mileage;
			public bool success;
			public int enhance_lucci;
			
			
			
		}
}
