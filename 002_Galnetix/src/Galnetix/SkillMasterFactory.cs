/*
 * Indexes the 'ca_skill' array of the JSON object in srcs[0] by a key built from skill_id and
 * skill_level.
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
	public class SkillMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			try
			{
				var jsonData = JsonConvert.DeserializeObject<Dictionary<string, SkillMaster[]>>(srcs[0]);
				var skillMasters = new Dictionary<int, SkillMaster>();
				foreach (var data in jsonData["ca_skill"])
				{
				    // Concatenates the two text forms: skill_id 12 with level 3 gives '123', so
				    // the key is 123. A later record with the same key replaces the earlier one.
				    var id = string.Format("{0}{1}", data.skill_id, data.skill_level);
				    skillMasters[int.Parse(id)] = data;
				}
				return skillMasters;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
				UnityEngine.Debug.LogError(e);
				throw;
			}
		}
	}
}
