/*
 * Maps a repair_logs row: one action on a repair, linked by repair_id, with an int status, the
 * action text and who created it when.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Repair
{
    /// <summary>One change of a repair (table "repair_logs").</summary>
    [Table("repair_logs")]
    public class Repair_Logs
    {
        [Key] public int id { get; set; }
        public int repair_id { get; set; }
        public int status { get; set; }
        public string action { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
    }
}
