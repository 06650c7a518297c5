namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>A user's completed payment for a course admin's marketplace plan.</summary>
    public class Subscription_Requestmarket
    {
        public string email { get; set; }
        public string intentId { get; set; }
        public int plan_id { get; set; }
        public decimal amount { get; set; }
        public int user_id { get; set; }
        public int course_admin_id { get; set; }
    }
}
