/*
 * Extension lookup over a SmallList of scroll items: it scans in order and returns the first item
 * whose data index matches, or null when none does.
 */
using UnityEngine;

namespace GalvaTor {
	public static class Custom_Scrollrect_Controller {
		public static Custom_Scrollrect_Item Get (this SmallList<Custom_Scrollrect_Item> self, int data_index)
		{
			Custom_Scrollrect_Item output = null;
			
			for ( int i=0; i<self.Count; i++ ) {
				if ( self[i].m_Index_Data != data_index ) continue;
				
				output = self[i];
				break;
			}
			
			return output;
		}
	}
}
