/*
 * Item id and count pair, set through the two-argument constructor or directly.
 */
namespace protocolib
{
	public class DropItemRecord
	{
		public DropItemRecord ()
		{
		}

		public DropItemRecord (int i_item_id, int i_item_count) {
			item_id = i_item_id;
			item_count = i_item_count;
		}

		public int item_id;
		public int item_count;
	}
}
