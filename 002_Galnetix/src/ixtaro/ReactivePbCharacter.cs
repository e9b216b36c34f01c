/*
 * Mirrors a PbCharacter message into reactive properties: five integer stats are copied on every
 * Map, and five item slots each hold a ReactivePbItem. For each slot, Map creates a new
 * ReactivePbItem when the slot is empty and remaps the existing one in place when it is filled. It
 * sets the slot to null when the message has no item. Remapping in place keeps observers of an
 * item's inner properties attached across updates. Observers of the slot property itself are
 * notified only when an item is created or cleared.
 */
using System;
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactivePbCharacter : MVP.Model , IReactiveMapper , IReactiveMapper<PbCharacter>
	{
		[Exportable("char_slot")]
		public ReactiveProperty<Int32> char_slot = new ReactiveProperty<Int32>();

		[Exportable("char_id")]
		public ReactiveProperty<Int32> char_id = new ReactiveProperty<Int32>();

		[Exportable("char_enhanced_level")]
		public ReactiveProperty<Int32> char_enhanced_level = new ReactiveProperty<Int32>();

		[Exportable("char_exp")]
		public ReactiveProperty<Int32> char_exp = new ReactiveProperty<Int32>();

		[Exportable("char_level")]
		public ReactiveProperty<Int32> char_level = new ReactiveProperty<Int32>();

		[Exportable("hat")]
		public ReactiveProperty<ReactivePbItem> hat = new ReactiveProperty<ReactivePbItem>();

		[Exportable("wing")]
		public ReactiveProperty<ReactivePbItem> wing = new ReactiveProperty<ReactivePbItem>();

		[Exportable("bubble")]
		public ReactiveProperty<ReactivePbItem> bubble = new ReactiveProperty<ReactivePbItem>();

		[Exportable("sha")]
		public ReactiveProperty<ReactivePbItem> sha = new ReactiveProperty<ReactivePbItem>();

		[Exportable("background")]
		public ReactiveProperty<ReactivePbItem> background = new ReactiveProperty<ReactivePbItem>();


		public ReactivePbCharacter()
		{
			// Nothing to do
		}

		/// <summary>
		/// mappable must not be null, because Map reads every field of it directly.
		/// </summary>
		public ReactivePbCharacter(PbCharacter mappable)
		{
			Map(mappable);
		}


		public void Map(PbCharacter src)
		{
			char_slot.Value = src.char_slot;
			

			char_id.Value = src.char_id;
			

			char_enhanced_level.Value = src.char_enhanced_level;
			

			char_exp.Value = src.char_exp;
			

			char_level.Value = src.char_level;
			

			if(src.hat != null)
			{
				// For example, the first Map with a hat creates object A, and the next Map with a
				// hat calls A.Map, so hat.Value stays A.
				if(hat.Value == null)
				{
					hat.Value = new ReactivePbItem(src.hat);
				}
				else
				{
					hat.Value.Map(src.hat);
				}
			}
			else
			{
				hat.Value = null; 
			}
			if(src.wing != null)
			{
				if(wing.Value == null)
				{
					wing.Value = new ReactivePbItem(src.wing);
				}
				else
				{
					wing.Value.Map(src.wing);
				}
			}
			else
			{
				wing.Value = null; 
			}
			if(src.bubble != null)
			{
				if(bubble.Value == null)
				{
					bubble.Value = new ReactivePbItem(src.bubble);
				}
				else
				{
					bubble.Value.Map(src.bubble);
				}
			}
			else
			{
				bubble.Value = null; 
			}
			if(src.sha != null)
			{
				if(sha.Value == null)
				{
					sha.Value = new ReactivePbItem(src.sha);
				}
				else
				{
					sha.Value.Map(src.sha);
				}
			}
			else
			{
				sha.Value = null; 
			}
			if(src.background != null)
			{
				if(background.Value == null)
				{
					background.Value = new ReactivePbItem(src.background);
				}
				else
				{
					background.Value.Map(src.background);
				}
			}
			else
			{
				// The background slot is cleared like the others when the message has no
				// background item.
				background.Value = null; 
			}

		}
	}
}
