/*
 * Maps an inspection_master row that records an inspection's string id, its status, an overall
 * comment, and who last changed it and when.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Inspection_Driver
{
    /// <summary>An own driver's inspection (table "inspection_master"); user_id is the Employee who runs it.</summary>
    [Table("inspection_master")]
    public class Inspection_Master
    {
        [Key] public int id { get; set; }
        /// <summary>
        /// inspection_id is a string kept apart from the int key id.
        /// </summary>
        public string inspection_id { get; set; }
        public int user_id { get; set; }
        /// <summary>
        /// status, modified_at and inspection_end_at are nullable, so each can stay null until it
        /// is set.
        /// </summary>
        public int? status { get; set; }
        public string overall_comment { get; set; }
        public string modified_by { get; set; }
        public DateTime? modified_at { get; set; }
        public DateTime? inspection_end_at { get; set; }
    }
}
