/*
 * Attendance reward record for one day.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MVP;

namespace Galnetix
{
	public class AttendanceRewardMaster
		: Model
	{
		public int attendance_reward_id;
		public int day;
		public int reward_1;
		public int count1;
		public int reward_2;
		public int count2;

		/// <summary>
		/// Lazily yields exactly two pairs, reward_1/count1 and then reward_2/count2, including
		/// fields left at zero.
		/// </summary>
		public IEnumerable<ItemAmountPair> Rewards()
		{
			yield return new ItemAmountPair(reward_1, count1);
			yield return new ItemAmountPair(reward_2, count2);
		}
	}
}
