/*
 * Status value table built from arrays of level and grade factors.
 */
namespace Galnetix {
    public class LeveledGradeStatusTable : MVP.Model {
        public int[] level;
        public int[] grade;

        /// <summary>
        /// Multiplies by zero-based index: level {10,20} and grade {1,3} give Get(1,1) = 60.
        /// </summary>
        public int Get(int i_level_index, int i_grade_index) {
            return
                level[i_level_index]
                *
                grade[i_grade_index]
            ;
        }
    }
}
