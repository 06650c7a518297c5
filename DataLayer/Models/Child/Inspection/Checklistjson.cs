/*
 * Maps a checklist_json row, which stores an inspection's ck_json and status_json as text, plus an
 * optional skip reason id and text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Inspection
{
    [Table("checklist_json")]
    public class Checklistjson
    {
        [Key] public int id { get; set; }
        public string inspection_id { get; set; }
        public string ck_json { get; set; }
        public string status_json { get; set; }
        public int? skip_reason_id { get; set; }
        public string skip_reason { get; set; }
    }
}
