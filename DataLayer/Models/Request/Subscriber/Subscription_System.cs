/*
 * Maps a subscriber's plan subscription onto table subscription_system through Entity Framework
 * data annotations.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>A subscriber user's plan subscription.</summary>
    [Table("subscription_system")]
    public class Subscription_System
    {
        /// <summary>
        /// [Key] makes id the table's primary key.
        /// </summary>
        [Key]
        public int id { get; set; }
        public string email { get; set; }
        public int plan_id { get; set; }
        public string payment_identifier { get; set; }
        public decimal amount { get; set; }
        public string domain_name { get; set; }
        /// <summary>
        /// Nullable dates, so a row may carry no start or end date.
        /// </summary>
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        /// <summary>
        /// A plain int, so an unset status reads as 0.
        /// </summary>
        public int status { get; set; }
        public DateTime? created_at { get; set; }
    }
}
