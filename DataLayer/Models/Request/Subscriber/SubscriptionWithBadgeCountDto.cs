namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>A user's subscriptions with one course admin; BadgeCount counts those still active.</summary>
    public class SubscriptionWithBadgeCountDto
    {
        public List<SubscriptionWithAdminDetails> Subscriptions { get; set; } = new();
        public int BadgeCount { get; set; }
    }
}
