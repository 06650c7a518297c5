/*
 * Request to update the invoice named by id; unlike the create request, its dates and total amount
 * are all nullable.
 */
namespace DataLayer.Models.Request.Invoices
{
    public class Invoice_Update
    {
        public int id { get; set; }
        public DateTime? invoice_date { get; set; }
        public DateTime? due_date { get; set; }
        public decimal? total_amount { get; set; }
        public string remarks { get; set; }
        public string modified_by { get; set; }
    }
}
