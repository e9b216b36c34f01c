/*
 * Holds a string-to-string translation table loaded from a JSON TextAsset in Resources, and looks
 * up keys in it. Initialize must run before Get, because Get reads the table directly.
 */
using Newtonsoft.Json;
using UnityEngine;
using UniRx;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Galnetix {
public static class I18N {
    private static Dictionary<string, string> _map;

    public static void Initialize(string localeFile = "I18N_Korean") {
        TextAsset asset = Resources.Load<TextAsset>(localeFile);
        if (asset != null) {
            var str = asset.text;
            var dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(str);

            _map = dict.AsSafeEnumerable().ToDictionary((pair) => pair.Key, (pair) => pair.Value);
        }
    }

    public static string Get(string src) {
        string val;

        if (_map.TryGetValue(src, out val)) {
            return val;
        } else {
            // # Handler for %Enum:ENUM_TYPE
            var target = src;

            var remove_pos = src.IndexOf(":");
            if (remove_pos >= 0) {
                target = src.Substring(remove_pos + 1, src.Length - remove_pos - 1);
            }

            // A missing key falls back to readable text: the part after the first colon is split
            // on underscores and lowercased, so "%Enum:ITEM_TYPE" becomes " item type" with a
            // leading space.
            return target.Split(new[] { '_' })
                .Aggregate(string.Empty, (merged, splitted) => merged + " " + splitted.ToLower());
        }            
    }
}

} // namespace Bnb
