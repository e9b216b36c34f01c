namespace Galnetix
{
	/// <summary>
	/// An item skill; the value is the skill_id of the skill and skill description tables, and
	/// the ids start at 1.
	/// </summary>
	public enum SkillType
	{
		ATTACK = 1,
		HP = 2,
		BUBBLE = 3,
		POWER = 4,
		SPEED = 5,
		MAX_BUBBLE = 6,
		MAX_POWER = 7,
		CRITICAL_PROBABILITY = 8,
		CIRITICAL_DAMAGE = 9,
	}
}
