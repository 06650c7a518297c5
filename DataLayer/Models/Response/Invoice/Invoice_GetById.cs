/*
 * Imports Invoice_Log for logs; Invoice_GetById repeats the fields of Invoice_GetAll and adds
 * remarks, the creator, the creation time and the log entries.
 */
using DataLayer.Models.Child.Invoice;

namespace DataLayer.Models.Response.Invoice
{
    public class Invoice_GetById
    {
        public int id { get; set; }
        public string invoice_refno { get; set; }
        public int repair_id { get; set; }
        public int user_id { get; set; }
        public DateTime? invoice_date { get; set; }
        public DateTime? due_date { get; set; }
        public decimal total_amount { get; set; }
        public int status { get; set; }
        public string remarks { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
        /// <summary>
        /// No initializer, so logs is null until filled, not an empty list.
        /// </summary>
        public List<Invoice_Log> logs { get; set; }
    }
}
