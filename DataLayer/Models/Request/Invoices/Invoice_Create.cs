/*
 * Request to create an invoice for a repair and a user, with optional invoice and due dates and a
 * required total amount.
 */
namespace DataLayer.Models.Request.Invoices
{
    public class Invoice_Create
    {
        public int repair_id { get; set; }
        public int user_id { get; set; }
        public DateTime? invoice_date { get; set; }
        public DateTime? due_date { get; set; }
        public decimal total_amount { get; set; }
        public string remarks { get; set; }
        public string created_by { get; set; }
    }
}
