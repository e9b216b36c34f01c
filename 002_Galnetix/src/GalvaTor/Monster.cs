/*
 * Plain stat records for monsters and bosses. Monster holds base values for hp, attack, speed and
 * three recognition values, each with a P_-prefixed companion, plus two select fields, a skill
 * probability and a cooldown. Boss holds level, hp and attack. Both are structs, so plain
 * assignment already copies them.
 */
using UnityEngine;

using System.Xml.Schema;
using System.Xml.Serialization;


namespace GalvaTor
{
	public partial class Data
	{
		public struct Monster
		{
			//- Info
			public int id;
			public int hp;
			public float P_hp;
			public int hpselect;
			public int Ps_hp;
			public int atk;
			public float P_atk;
			public int atkselect;
			public int Ps_atk;
			public float speed;
			public float P_speed;
			public float recognition;
			public float P_recognition;
			public float min_recognition;
			public float P_min_recognition;
			public float max_recognition;
			public float P_max_recognition;
			public float skill_probability;
			public float skill_cooltime;

			/// <summary>
			/// Field-by-field copy; it gives the same result as assigning one struct to another.
			/// </summary>
			public Monster( Monster monster )
			{
				this.id = monster.id;
				this.hp = monster.hp;
				this.P_hp = monster.P_hp;
				this.hpselect = monster.hpselect;
				this.Ps_hp = monster.Ps_hp;
				this.atk = monster.atk;
				this.P_atk = monster.P_atk;
				this.atkselect = monster.atkselect;
				this.Ps_atk = monster.Ps_atk;
				this.speed = monster.speed;
				this.P_speed = monster.P_speed;
				this.recognition = monster.recognition;
				this.P_recognition = monster.P_recognition;
				this.min_recognition = monster.min_recognition;
				this.P_min_recognition = monster.P_min_recognition;
				this.max_recognition = monster.max_recognition;
				this.P_max_recognition = monster.P_max_recognition;
				this.skill_probability = monster.skill_probability;
				this.skill_cooltime = monster.skill_cooltime;
			}

			//- Insert
			public Monster( int id, int hp, int P_hp, int hpselect, int Ps_hp, int atk, int P_atk, int atkselect, int Ps_atk, 
                            float speed, float P_speed, float recognition, float P_recognition, float min_recognition, float P_min_recognition, float max_recognition, float P_max_recognition, 
                            float skill_probability, float skill_cooltime )
			{
				// P_hp and P_atk arrive as ints and widen into the float fields, so 3 is stored as
				// 3.0f. The other floats pass straight through.
				this.id = id;
				this.hp = hp;
				this.P_hp = P_hp;
				this.hpselect = hpselect;
				this.Ps_hp = Ps_hp;
				this.atk = atk;
				this.P_atk = P_atk;
				this.atkselect = atkselect;
				this.Ps_atk = Ps_atk;
				this.speed = speed;
				this.P_speed = P_speed;
				this.recognition = recognition;
				this.P_recognition = P_recognition;
				this.min_recognition = min_recognition;
				this.P_min_recognition = P_min_recognition;
				this.max_recognition = max_recognition;
				this.P_max_recognition = P_max_recognition;
				this.skill_probability = skill_probability;
				this.skill_cooltime = skill_cooltime;
			}

			public override string ToString( )
			{
				// Prints only id, hp, atk, speed, the three recognition values and the two skill
				// values. The P_ fields and the select fields are left out, so instances that
				// differ only there print the same.
				return string.Format( "id : {0}, hp : {1}, atk : {2}, speed : {3}, recognition : {4}, min_recognition : {5}, max_recognition : {6}, skill_probability : {7}, skill_cooltime : {8}", id, hp, atk, speed, recognition, min_recognition, max_recognition, skill_probability, skill_cooltime );
			}
		}

		public struct Boss
		{
			//- Info
			public int level;
			public int hp;
			public int atk;

			//- Insert
			public Boss( int level, int hp, int atk )
			{
				// Sets all three fields; a default Boss has all three at zero.
				this.level = level;
				this.hp = hp;
				this.atk = atk;
			}
		}
	}
}
