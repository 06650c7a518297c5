/*
 * Maps an ownregistration_subscription row. It has no user or company id, so the owner is
 * identified only by email and domain_name, alongside the plan, payment, period and status.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Subscription_table
{
    /// <summary>An owner's plan subscription.</summary>
    [Table("ownregistration_subscription")]
    public class OwnRegistration_Subscription
    {
        [Key]
        public int id { get; set; }
        public string email { get; set; }
        public int plan_id { get; set; }
        public string payment_identifier { get; set; }
        /// <summary>
        /// amount is a non-nullable decimal, so a row saved without it stores 0.
        /// </summary>
        public decimal amount { get; set; }
        public string domain_name { get; set; }
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        public int status { get; set; }
        public DateTime? created_at { get; set; }
    }
}
