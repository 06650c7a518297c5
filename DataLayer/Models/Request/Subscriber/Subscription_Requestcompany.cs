/*
 * Same payment fields as Subscription_Request, plus company_id to tie the payment to a company.
 */
namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>A company's completed registration plan payment.</summary>
    public class Subscription_Requestcompany
    {
        public string email { get; set; }
        public string intentId { get; set; }
        public int plan_id { get; set; }
        public decimal amount { get; set; }
        public int company_id { get; set; }
    }
}
