/*
 * Data row with title, description texts and a navigator_id for a stage_id.
 */
using MVP;
using UnityEngine;
using UniRx;

namespace Galnetix
{
	public class StageDescriptionMaster : Model
	{
		public int stage_id;
		
		public string title;
		
		public string desc;
		
		public int navigator_id;
		
		public string quest_desc;
	}
}
