/*
 * Per item_class row of enhance, parts and material exp values.
 */
namespace Galnetix {
    public class ItemEnhanceExpMaster : MVP.Model {
        public int item_class;
        public int enhance_exp;
        public int parts_exp;
        public int material_exp;
    }
}
