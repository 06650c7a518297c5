/*
 * Marketplace view of one product: its admin, units and unit cost, departure and return dates,
 * policy and agent flags, place, currency, description and user count.
 */
namespace DataLayer.Models.Response.Course_Admin
{
    public class MarketPlaceProductDetail
    {
        public int ProductAdminId { get; set; }
        public string Product_Admin_Name { get; set; }
        public string UnitType { get; set; }
        public int? Units { get; set; }
        public string Product_Name { get; set; }
        public decimal? UintCost { get; set; }
        /// <summary>
        /// Both dates are non-nullable DateTime, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime Departure_Date { get; set; }
        public DateTime ReturnDate { get; set; }
        public bool? IsPolicyPeriod { get; set; }
        public bool? IsApplicableAgent { get; set; }
        public bool? IsAccidentalInclude { get; set; }
        public bool? IsApplicableVAOptional { get; set; }
        public bool? IsAgentCommission { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string Currency { get; set; }
        public string Describe_About_The_Product { get; set; }
        public int usercount { get; set; }
        /// <summary>
        /// TotalDays is a string, not a number.
        /// </summary>
        public string TotalDays { get; set; }
        public string PolicyType { get; set; }
    }
}
