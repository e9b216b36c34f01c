/*
 * Master row giving an emoticon's file id and a money id and amount tied to it.
 */
namespace Galnetix {
    public class EmoticonMaster : MVP.Model {
        public int id;
        public int file_id;
        public int money_id;
        public int money_amount;
    }
}
