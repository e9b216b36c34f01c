/*
 * Data row giving one typed value per skill_id and skill_level.
 */
using MVP;
using UnityEngine;
using UniRx;

namespace Galnetix
{
	public class SkillMaster : Model   
	{
		public int skill_id;
		
		public int skill_level;
		
		public string data_type;
		
		public int value;
	}
}
