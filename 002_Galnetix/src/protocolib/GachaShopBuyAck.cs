/*
 * Ack payload with uselucci, the gacha item id and count, and isactivegacha.
 */
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GachaShopBuyAck : Ack
		{	
			public long uselucci;
			public int gacha_itemid;
			public short gacha_itemcount;
			public byte isactivegacha;
		}
}
