/*
 * Input for a new subscription plan: name, client code, and an optional amount and trip count.
 */
namespace DataLayer.Models.Request.Subscription_PlanReq
{
    public class Subscription_Create
    {
        public string Subname { get; set; }
        public string Clientcode { get; set; }
        public decimal? Amount { get; set; }
        public int? Tripcount { get; set; }
    }
}
