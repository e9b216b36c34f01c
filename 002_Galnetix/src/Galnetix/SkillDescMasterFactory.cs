/*
 * Maps skill_id to skill description record from the 'ca_skill_desc' array of the JSON object in
 * srcs[0].
 */
using Galnetix;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Galnetix
{
	/// <summary>
	/// このファイルは自動生成されました。手動で変更を加えないでください
	/// </summary>
	public class SkillDescMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			try
			{
				var jsonData = JsonConvert.DeserializeObject<Dictionary<string, SkillDescMaster[]>>(srcs[0]);
				var skillDescMasters = new Dictionary<int, SkillDescMaster>();
				foreach (var data in jsonData["ca_skill_desc"])
				    skillDescMasters[data.skill_id] = data;
				return skillDescMasters;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
				UnityEngine.Debug.LogError(e);
				// The bare throw keeps the original stack trace after both log calls.
				throw;
			}
		}
	}
}
