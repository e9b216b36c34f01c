/*
 * Data row holding a description string for a skill_id, with no logic.
 */
using MVP;
using UnityEngine;
using UniRx;

namespace Galnetix
{
	public class SkillDescMaster : Model
	{
		public int skill_id;
		
		public string desc;
	}
}
