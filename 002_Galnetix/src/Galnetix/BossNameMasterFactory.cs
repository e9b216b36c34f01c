/*
 * Parses srcs[0] with LitJson into BossNameMaster rows, returns them keyed by boss_id, and on
 * failure logs, reports repeated keys, and rethrows.
 */
using LitJson;
using System;
using UniLinq;
using UnityEngine;

namespace Galnetix
{
	/// <summary>
	/// Builds the BossNameMaster table from srcs[0], keyed by boss_id.
	/// </summary>
	public class BossNameMasterFactory : IJSONFactory
	{
		public object Load(params string[] srcs)
		{
			try
			{
				return JsonMapper.ToObject<BossNameMaster[]>(srcs[0]).ToDictionary(entity => entity.boss_id);
			}
			catch (Exception ex)
			{
				Debug.LogError("JSON Parsing Failing (" + GetType().Name + ")");
				if (ex is ArgumentException)
				{
					var dups = JsonMapper.ToObject<BossNameMaster[]>(srcs[0]).Duplicate(entity => entity.boss_id);
					// Joins the results with commas and no leading comma: items 4 and 9 give "key
					// duplicated: 4,9".
					Debug.LogError("key duplicated: " + dups.Aggregate(string.Empty, (merged, src) => merged + (merged == string.Empty ? string.Empty : ",") + src));
				}
				throw;
			}
		}
	}
}
