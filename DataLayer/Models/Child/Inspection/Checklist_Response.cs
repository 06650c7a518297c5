/*
 * Maps a responses table row: the answer to one sub-item, placed by inspection_id, ck_id, item_id
 * and subitem_id, with its status, defect details, skip reason and last-change stamp.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Inspection
{
    /// <summary>One sub-item answer of an inspection (table "responses").</summary>
    [Table("responses")]
    public class Checklist_Response
    {
        [Key] public int id { get; set; }
        public string inspection_id { get; set; }
        public int ck_id { get; set; }
        public int item_id { get; set; }
        public int subitem_id { get; set; }
        public int sequence_ck_id { get; set; }
        public string subitem_json { get; set; }
        /// <summary>
        /// status, defect_qty and inspcomp_status_id are nullable, so an unanswered sub-item can
        /// store NULL rather than 0.
        /// </summary>
        public int? status { get; set; }
        public string status_json { get; set; }
        public int? defect_qty { get; set; }
        public string probable_cause { get; set; }
        public string add_info { get; set; }
        public string inspcomp_description { get; set; }
        public string milagereading { get; set; }
        public int? inspcomp_status_id { get; set; }
        public string masterlisttypeid { get; set; }
        public string resp_hotspotids { get; set; }
        public bool? ischeck { get; set; }
        /// <summary>
        /// skip_reason_id and skip_reason keep an id and a free text side by side, and either may
        /// be empty.
        /// </summary>
        public int? skip_reason_id { get; set; }
        public string skip_reason { get; set; }
        public bool? firstinspect { get; set; }
        public string modified_by { get; set; }
        public DateTime? modified_at { get; set; }
    }
}
