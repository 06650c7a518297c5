/*
 * Maps a fleetdriver_marketsubscription row that records the subscriber, the course admin and
 * plan, the payment reference and amount, the domain, the period and a status.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Plans
{
    /// <summary>A fleet driver's subscription to a course admin's marketplace plan.</summary>
    [Table("fleetdriver_marketsubscription")]
    public class Fleetdriver_Marketsubscription
    {
        [Key]
        public int id { get; set; }
        public int user_id { get; set; }
        public int course_admin_id { get; set; }
        public string email { get; set; }
        public int plan_id { get; set; }
        public string payment_identifier { get; set; }
        /// <summary>
        /// amount is a non-nullable decimal, so a row saved without it stores 0.
        /// </summary>
        public decimal amount { get; set; }
        public string domain_name { get; set; }
        /// <summary>
        /// start_date and end_date are nullable, so a row can exist without a period.
        /// </summary>
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        public int status { get; set; }
        public DateTime? created_at { get; set; }
    }
}
