/*
 * Ack payload carrying only an enhance_mileage value.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class EnhanceItemMileageAck : Ack
		{	
			public int enhance_mileage;
			
			
			
		}
}
