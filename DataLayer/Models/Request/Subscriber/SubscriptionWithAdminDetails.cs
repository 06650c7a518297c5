/*
 * Flat row that joins a marketplace subscription's plan, dates and state with the course admin's
 * name, email and image, so one object carries both.
 */
namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>A user's marketplace subscription with the course admin it is for.</summary>
    public class SubscriptionWithAdminDetails
    {
        public int subscription_id { get; set; }
        public int user_id { get; set; }
        public int plan_id { get; set; }
        public string plan_title { get; set; }
        public decimal amount { get; set; }
        /// <summary>
        /// Both dates are nullable, so a subscription may come back without a start or end.
        /// </summary>
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        /// <summary>
        /// status is a numeric code kept apart from the is_active flag below.
        /// </summary>
        public int status { get; set; }
        public bool is_active { get; set; }
        public int course_admin_id { get; set; }
        public string course_admin_name { get; set; }
        public string course_admin_email { get; set; }
        public string course_admin_image { get; set; }
    }
}
