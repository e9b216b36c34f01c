/*
 * Ladder grade row giving main and sub grade, min and max score bounds and a grade label.
 */
using Newtonsoft.Json;

using GalvaTor;

namespace Galnetix {
    public class LadderGradeMaster : MVP.Model {
        public int id;
        public int main_grade;
        public int sub_grade;
        public int min_score;
        public int max_score;
        public string ladder_grade;
    }
}
