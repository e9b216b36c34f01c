/*
 * Loads shop rows from the 'shop' array in srcs[0] and drops those whose order is zero or less. It
 * converts each shop_type string to ShopMaster.ShopType and returns the rest keyed by id.
 */
using Galnetix;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UniLinq;

namespace Galnetix
{
	/// <summary>
	/// このファイルは自動生成されました。手動で変更を加えないでください
	/// </summary>
	public class ShopMasterFactory : IJSONFactory
	{
		/// <summary>
		/// JSON文字列からマスターデータを作成する
		/// </summary>
		public object Load(params string[] srcs)
		{
			Dictionary<int, ShopMaster> records = null;

			try
			{
				ShopMaster[] datas = JsonConvert.DeserializeObject<Dictionary<string, ShopMaster[]>>(srcs[0])["shop"].Where((entity) => { return (entity.order > 0); }).ToArray();
				foreach(ShopMaster data in datas)
				{
					// Enum.Parse is case-sensitive and throws ArgumentException for a name not in
					// ShopType; that message differs from the duplicate-key one, so only the
					// generic line is logged.
					data.shop_type_enum = (ShopMaster.ShopType)Enum.Parse(typeof(ShopMaster.ShopType), data.shop_type);
				}
				records = datas.ToDictionary(entity => entity.id);
			}
			catch(System.Exception ex)
			{
				UnityEngine.Debug.LogError("Failing Parsing JSON");
				if(ex is System.ArgumentException)
				{
					if(ex.Message == "An element with the same key already exists in the dictionary.")
					{
						// Repeats the order filter, then logs the order/shop_type strings that
						// Duplicate picks out, each being the order, a slash and the type text,
						// rather than ids.
						var xs = JsonConvert.DeserializeObject<Dictionary<string, ShopMaster[]>>(srcs[0])["shop"].Where((entity) => { return entity.order > 0; }).Select((x) => { return x.order.ToString() + "/" + x.shop_type.ToString(); }).Duplicate(x => x);
						UnityEngine.Debug.LogError("key duplicated: " + xs.Aggregate(string.Empty, (merged, src) => merged + (merged != string.Empty ? "," : string.Empty) + src));
					}
				}
				throw ex;
			}

			return records;
		}
	}
}
