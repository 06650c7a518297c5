/*
 * Maps a breakdown_reason row: a reason and description tied to a trip id, with the position and
 * who recorded it when.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Repair
{
    /// <summary>Why a trip's vehicle broke down (table "breakdown_reason").</summary>
    [Table("breakdown_reason")]
    public class Breakdown_Reason
    {
        [Key] public int id { get; set; }
        public int trip_id { get; set; }
        public string reason { get; set; }
        public string description { get; set; }
        /// <summary>
        /// latitude and longitude are stored as text, so they must be parsed before any numeric
        /// use.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
    }
}
