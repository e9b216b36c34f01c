/*
 * Mirrors a PbItem message, mixing plain fields with reactive ones. item_id, item_idx, class_id
 * and the three Specified flags are ordinary fields that raise no notifications, while level,
 * count, bonuses, skills and slot are observable. Map copies the identifiers, level and count
 * every time. It copies atk_bonus, hp_bonus and item_slot only when the message marks them
 * specified, and it keeps skills in step or clears it. Map only ever sets the Specified flags to
 * true.
 */
using System;
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactivePbItem : MVP.Model , IReactiveMapper , IReactiveMapper<PbItem>
	{
		[Exportable("item_id")]
		public Int32 item_id;

		[Exportable("item_idx")]
		public Int32 item_idx;

		[Exportable("class_id")]
		public Int32 class_id;

		[Exportable("atk_bonusSpecified")]
		public Boolean atk_bonusSpecified;

		[Exportable("hp_bonusSpecified")]
		public Boolean hp_bonusSpecified;

		[Exportable("item_slotSpecified")]
		public Boolean item_slotSpecified;

		[Exportable("item_level")]
		public ReactiveProperty<Int32> item_level = new ReactiveProperty<Int32>();

		[Exportable("item_count")]
		public ReactiveProperty<Int32> item_count = new ReactiveProperty<Int32>();

		[Exportable("atk_bonus")]
		public ReactiveProperty<Int32> atk_bonus = new ReactiveProperty<Int32>();

		[Exportable("hp_bonus")]
		public ReactiveProperty<Int32> hp_bonus = new ReactiveProperty<Int32>();

		[Exportable("skills")]
		public ReactiveCollection<Int32> skills = new ReactiveCollection<Int32>();

		[Exportable("item_slot")]
		public ReactiveProperty<SlotType> item_slot = new ReactiveProperty<SlotType>();


		public ReactivePbItem()
		{
			// Nothing to do
		}

		public ReactivePbItem(PbItem mappable)
		{
			Map(mappable);
		}


		public void Map(PbItem src)
		{
			// This is a plain assignment, so code that reads item_id sees the new value only when
			// it reads again; no change event fires.
			item_id = src.item_id;
			

			item_idx = src.item_idx;
			

			item_level.Value = src.item_level;
			

			item_count.Value = src.item_count;
			

			class_id = src.class_id;
			

			if(src.atk_bonusSpecified)
			{
				atk_bonus.Value = src.atk_bonus;
				atk_bonusSpecified = true;
			}

			if(src.hp_bonusSpecified)
			{
				hp_bonus.Value = src.hp_bonus;
				hp_bonusSpecified = true;
			}

			if(src.skills != null)
			{
				global::ReactiveMapperTools.MapList(src.skills, skills);
			}
			else
			{
				skills.Clear();
			}

			if(src.item_slotSpecified)
			{
				item_slot.Value = src.item_slot;
				item_slotSpecified = true;
			}

		}
	}
}
