/*
 * Loading tip row: an id and its description text.
 */
namespace Galnetix {
    public class LoadingTipMaster : MVP.Model {
        public int id;
        public string description;
    }
}
