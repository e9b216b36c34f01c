/*
 * Mirrors a MatchSlotInfo.ItemInfo message into reactive fields. item_id and class_id are copied
 * on every Map, and skills is kept in step through ReactiveMapperTools.MapList.
 */
using System;
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactiveMatchSlotInfo_ItemInfo : MVP.Model , IReactiveMapper , IReactiveMapper<MatchSlotInfo.ItemInfo>
	{
		[Exportable("item_id")]
		public ReactiveProperty<UInt32> item_id = new ReactiveProperty<UInt32>();

		[Exportable("class_id")]
		public ReactiveProperty<UInt32> class_id = new ReactiveProperty<UInt32>();

		[Exportable("skills")]
		public ReactiveCollection<UInt32> skills = new ReactiveCollection<UInt32>();


		public ReactiveMatchSlotInfo_ItemInfo()
		{
			// Nothing to do
		}

		public ReactiveMatchSlotInfo_ItemInfo(MatchSlotInfo.ItemInfo mappable)
		{
			Map(mappable);
		}


		public void Map(MatchSlotInfo.ItemInfo src)
		{
			item_id.Value = src.item_id;
			

			class_id.Value = src.class_id;
			

			

			

			// A null skill list empties the collection instead of keeping the old skills, so a
			// remapped item never shows a previous item's skills.
			if(src.skills != null)
			{
				global::ReactiveMapperTools.MapList(src.skills, skills);
			}
			else
			{
				skills.Clear();
			}

		}
	}
}
