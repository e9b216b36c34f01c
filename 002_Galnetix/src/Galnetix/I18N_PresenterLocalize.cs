/*
 * Loads a string-to-string translation table from the JSON text asset I18N/<localeFile>_Chinese
 * under Resources and answers lookups from it. When the asset is missing or a key has no entry,
 * the key itself is turned into readable text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System.Linq;

namespace Galnetix
{
    public class I18N_PresenterLocalize
    {
        Dictionary<string, string> _map;

        public I18N_PresenterLocalize(string localeFile = "")
        {
            string locale = string.Empty;
		
			locale = "Chinese";

            var asset = Resources.Load<TextAsset>(string.Format("I18N/{0}_{1}", localeFile, locale));
            if (asset != null)
            {
                var deserialized = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
                _map = deserialized.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
        }

        public string Get(string src)
        {
            string translated;
            if (_map != null && _map.TryGetValue(src, out translated)) return translated;

            // Splits the key on underscores and joins the lowercased parts, each preceded by a
            // space, so "MAIN_MENU" becomes " main menu" with a leading space.
            return src.Split('_').Aggregate(string.Empty, (merged, splitted) => merged + " " + splitted.ToLower());
        }
    }
}
