namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>A subscriber's completed plan payment (the Stripe PaymentIntent id in intentId).</summary>
    public class PaymentCompleteRequest
    {
        public string email { get; set; }
        public string intentId { get; set; }
        public int plan_id { get; set; }
        public decimal amount { get; set; }
    }
}
