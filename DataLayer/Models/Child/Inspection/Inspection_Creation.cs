/*
 * Maps an inspection_data row: one inspection with its user, vehicle, position, answer tallies,
 * timing, score and comment; three extra properties travel with the object but are never stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Inspection
{
    [Table("inspection_data")]
    public class Inspection_Creation
    {
        [Key] public int id { get; set; }
        public string inspection_id { get; set; }
        public int user_id { get; set; }
        public int? status { get; set; }
        /// <summary>
        /// ck_count is held as text, unlike the int tallies below, so any arithmetic on it needs a
        /// parse first.
        /// </summary>
        public string ck_count { get; set; }
        public int addinfo_minorcount { get; set; }
        public int addinfo_majorcount { get; set; }
        public int no_issues_count { get; set; }
        public int na_count { get; set; }
        public string start_mileage { get; set; }
        public string vehicle_no { get; set; }
        public string create_user { get; set; }
        public string customer_name { get; set; }
        public DateTime? created_at { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string make_type { get; set; }
        public string model { get; set; }
        public DateTime? modified_at { get; set; }
        public string modified_by { get; set; }
        public DateTime? inspection_end_at { get; set; }
        public string saferty_score { get; set; }
        public string overall_comment { get; set; }
        /// <summary>
        /// NotMapped keeps userId, ModelCkjsonId and ModelCkjson out of the table; EF Core neither
        /// reads nor writes them, so values set here are lost with the object.
        /// </summary>
        [NotMapped] public int userId { get; set; }
        [NotMapped] public int? ModelCkjsonId { get; set; }
        [NotMapped] public string ModelCkjson { get; set; }
    }
}
