/*
 * Maps a checklist table row: one item of an inspection, tied to it by inspection_id, with ck_id,
 * ck_item_id, the item's JSON and its answer tallies.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Inspection
{
    /// <summary>One checklist item of an inspection (table "checklist").</summary>
    [Table("checklist")]
    public class Checklist_Defect
    {
        [Key] public int id { get; set; }
        public string inspection_id { get; set; }
        public int ck_id { get; set; }
        public int ck_item_id { get; set; }
        public string item_json { get; set; }
        public int addinfo_minorcount { get; set; }
        public int addinfo_majorcount { get; set; }
        public int no_issues_count { get; set; }
        public int not_checked_count { get; set; }
        public int not_applicable_count { get; set; }
        /// <summary>
        /// na_count and nc_count are separate columns from not_applicable_count and
        /// not_checked_count; every tally is a non-null int, so an unset one reads 0.
        /// </summary>
        public int na_count { get; set; }
        public int nc_count { get; set; }
    }
}
