/*
 * Parses srcs[0] with LitJson into AttendanceRewardMaster rows and returns them as a dictionary by
 * attendance_reward_id; any failure is logged and rethrown.
 */
using LitJson;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the AttendanceRewardMaster table from srcs[0], keyed by attendance_reward_id.
	/// </summary>
	public class AttendanceRewardMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonMapper.ToObject<AttendanceRewardMaster[]>(srcs[0]).ToDictionary(entity => entity.attendance_reward_id);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				// ToDictionary throws ArgumentException on a repeated id, so only then is the JSON
				// parsed again to report what Duplicate finds.
				if (ex is ArgumentException)
				{
					var dups = JsonMapper.ToObject<AttendanceRewardMaster[]>(srcs[0]).Duplicate(entity => entity.attendance_reward_id);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
