/*
 * Holds what a test payment reports about one Stripe charge, from its id and amount to its status
 * and whether it was paid.
 */
namespace DataLayer.Master
{
    /// <summary>A Stripe charge as returned by a test payment.</summary>
    public class ChargeResource
    {
        public string ChargeId { get; set; }
        public string Currency { get; set; }
        public long Amount { get; set; }
        public string CustomerId { get; set; }
        public string ReceiptEmail { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public bool Paid { get; set; }
    }
}
