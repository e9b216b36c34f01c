/*
 * Per class_id table of five enhance point values, each paired with its own probability field,
 * read as parallel slots one to five.
 */
using Newtonsoft.Json;

namespace Galnetix {
    public class ItemEnhanceMaster : MVP.Model {
        public int class_id;
        public int enhance_point1;
        public int point1_probability;
        public int enhance_point2;
        public int point2_probability;
        public int enhance_point3;
        public int point3_probability;
        public int enhance_point4;
        public int point4_probability;
        public int enhance_point5;
        public int point5_probability;
    }
}
