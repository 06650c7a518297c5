/*
 * Imports DataLayer.Common for UserType, the type of user_type; the class below pairs a payment's
 * identifiers and amount with its plan's title.
 */
using DataLayer.Common;

namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>A subscriber's payment with the plan it bought.</summary>
    public class LannobexUserWithSubscription
    {
        public int id { get; set; }
        public string email { get; set; }
        public int plan_id { get; set; }
        public string plan_title { get; set; }
        /// <summary>
        /// decimal keeps the paid amount exact, with no binary rounding.
        /// </summary>
        public decimal amount { get; set; }
        public string purchase_id { get; set; }
        public string payment_identifier { get; set; }
        public string customer_id { get; set; }
        public UserType user_type { get; set; }
        public DateTime? created_date { get; set; }
    }
}
