/*
 * Maps a reference_log row that pairs an inspection_id with a checklist_json_id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Inspection
{
    [Table("reference_log")]
    public class Reference_Log
    {
        [Key] public int id { get; set; }
        public string inspection_id { get; set; }
        public int checklist_json_id { get; set; }
    }
}
