/*
 * Minimal master row with only a name and a desc string.
 */
using Newtonsoft.Json;

namespace Galnetix {
    public class ExampleMaster : MVP.Model {
        public string name;
        public string desc;
    }
}
