/*
 * Master row holding a character id with its name and description text.
 */
using Newtonsoft.Json;

namespace Galnetix {
    public class CharacterDescriptionMaster : MVP.Model {
        public int character_id;
        public string name;
        public string description;
    }
}
