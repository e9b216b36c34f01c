/*
 * Treats a LucciDrop's values list as a name-to-value map.
 */
using System.Linq;

namespace ixtaro
{
    public static class PbDropItemsLucciDropController
    {
        /// <summary>
        /// Returns the value of the first entry whose name matches, or 0 when there is none.
        /// </summary>
        public static int GetValue(this PbDropItems.LucciDrop self, string id) {
            var query = self.values.Where((v) => { return v.name == id; });
            if(query.Any()) {
                return query.First().value;
            }
            return 0;
        }

        /// <summary>
        /// Overwrites the first matching entry in place, otherwise appends a new entry. Later
        /// duplicates with the same name are left unchanged.
        /// </summary>
        public static void SetValue(this PbDropItems.LucciDrop self, string id, int val) {
            var query = self.values.Where((v) => { return v.name == id; });
            if(query.Any()) {
                query.First().value = val;
            }
            else {
                self.values.Add(new PbDropItems.LucciDrop.Entry() { name = id, value = val });
            }
        }
    }
}
