/*
 * Text row for an item id: name, description and a get-route string.
 */
using Newtonsoft.Json;

namespace Galnetix {
    public class ItemDescMaster : MVP.Model {
        public int item_id;
        public string item_name;
        public string item_desc;
        public string item_get_route;
    }
}
