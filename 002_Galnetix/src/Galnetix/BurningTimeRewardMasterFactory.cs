/*
 * Parses srcs[0] with LitJson into BurningTimeRewardMaster rows and returns them keyed by
 * burning_time_reward_id, logging and rethrowing on any failure.
 */
using LitJson;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the BurningTimeRewardMaster table from srcs[0], keyed by burning_time_reward_id.
	/// </summary>
	public class BurningTimeRewardMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonMapper.ToObject<BurningTimeRewardMaster[]>(srcs[0]).ToDictionary(entity => entity.burning_time_reward_id);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					var dups = JsonMapper.ToObject<BurningTimeRewardMaster[]>(srcs[0]).Duplicate(entity => entity.burning_time_reward_id);
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				// Rethrows the original exception with its stack; an empty srcs reaches here as
				// IndexOutOfRangeException, logged but not checked for duplicates.
				throw;
			}
		}
	}
}
