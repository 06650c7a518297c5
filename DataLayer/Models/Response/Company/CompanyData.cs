/*
 * Company details for a response: id, name, tax id, contacts, verification and status flags,
 * creation time and domain name.
 */
namespace DataLayer.Models.Response.Company
{
    public class CompanyData
    {
        public int Id { get; set; }
        public string CompanyName { get; set; }
        public string TaxId { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Nullable flags allow a third state, null, besides true and false.
        /// </summary>
        public bool? EmailVerify { get; set; }
        public bool? PhoneVerify { get; set; }
        public bool? Status { get; set; }
        public DateTime? CreatedAt { get; set; }
        public string DomainName { get; set; }
    }
}
