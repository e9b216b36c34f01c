/*
 * Master data row pairing a chapter id with its title text.
 */
using Newtonsoft.Json;
using UnityEngine;

using GalvaTor;
using UniRx;
using UniLinq;

namespace Galnetix {
    public class ChapterMaster : MVP.Model {
        public int chapter_id;
        public string title;
    }
}
