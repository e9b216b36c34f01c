/*
 * Row giving the lucci amount for an item grade at an enhance level, plus a Key struct combining
 * those two values.
 */
namespace Galnetix {
    public class ItemEnhanceRequiredLucciMaster : MVP.Model { 
        public int item_grade;
        public int enhance;
        public int lucci;

        /// <summary>
        /// Compared field by field under default struct equality; Key(4, 7) prints as
        /// [ItemEnhanceRequiredLucciMaster.Key(4x7)].
        /// </summary>
        public struct Key {
            public int item_grade;
            public int enhance;

            public Key(int i_item_grade, int i_enhance) {
                item_grade = i_item_grade;
                enhance = i_enhance;
            }

            public override string ToString() {
                return string.Format("[ItemEnhanceRequiredLucciMaster.Key({0}x{1})]", item_grade, enhance);
            }
        }
    }
}
