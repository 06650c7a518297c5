/*
 * Maps a repair row: a repair of a vehicle with its reference number, optional inspection and
 * trip, status, planned and actual dates, and created and modified stamps.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Repair
{
    /// <summary>A repair of a vehicle (table "repair").</summary>
    [Table("repair")]
    public class Repair_System
    {
        [Key] public int id { get; set; }
        public string repair_refno { get; set; }
        public string inspection_id { get; set; }
        /// <summary>
        /// trip_id is nullable, so a repair can exist without a trip.
        /// </summary>
        public int? trip_id { get; set; }
        public int user_id { get; set; }
        public string vehicle_no { get; set; }
        public string description { get; set; }
        public int status { get; set; }
        /// <summary>
        /// start_date, end_date and completed_at are all nullable, so a repair not yet begun or
        /// finished stores NULL there.
        /// </summary>
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        public DateTime? completed_at { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
        public string modified_by { get; set; }
        public DateTime? modified_at { get; set; }
    }
}
