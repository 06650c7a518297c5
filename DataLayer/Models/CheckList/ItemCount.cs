/*
 * Carries one checklist item with its JSON and its tallies per answer kind: minor and major added
 * info, no issues, not checked, not applicable.
 */
namespace DataLayer.Models.CheckList
{
    public class ItemCount
    {
        public int item_id { get; set; }
        public int ck_item_id { get; set; }
        public string item_json { get; set; }
        public int AddInfoMinorCount { get; set; }
        public int AddInfoMajorCount { get; set; }
        public int NoIssuesCount { get; set; }
        public int NotCheckedCount { get; set; }
        public int NotApplicableCount { get; set; }
    }
}
