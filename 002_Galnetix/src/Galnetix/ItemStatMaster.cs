/*
 * Per type and class row of attack, hp and selling price.
 */
namespace Galnetix {
    public class ItemStatMaster : MVP.Model {
        public string type;
        public int class_id;
        public int atk;
        public int hp;
        public int selling_price;
    }
}
