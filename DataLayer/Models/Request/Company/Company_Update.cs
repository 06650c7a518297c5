/*
 * Request to update the company named by Id; the verification and status flags are nullable, so
 * each can be left unset.
 */
namespace DataLayer.Models.Request.Company
{
    public class Company_Update
    {
        public int Id { get; set; }
        public string CompanyName { get; set; }
        public string Email { get; set; }
        public string phone { get; set; }
        public bool? Email_verify { get; set; }
        public bool? Phone_verify { get; set; }
        public bool? Status { get; set; }
        public string Tax_ID { get; set; }
    }
}
