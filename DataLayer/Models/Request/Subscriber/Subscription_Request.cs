namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>An owner's completed plan payment (the Stripe PaymentIntent id in intentId).</summary>
    public class Subscription_Request
    {
        public string email { get; set; }
        public string intentId { get; set; }
        public int plan_id { get; set; }
        public decimal amount { get; set; }
    }
}
