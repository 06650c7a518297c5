/*
 * One invoice in a list: reference number, repair and user ids, dates, total and numeric status.
 */
namespace DataLayer.Models.Response.Invoice
{
    public class Invoice_GetAll
    {
        public int id { get; set; }
        public string invoice_refno { get; set; }
        public int repair_id { get; set; }
        public int user_id { get; set; }
        public DateTime? invoice_date { get; set; }
        public DateTime? due_date { get; set; }
        /// <summary>
        /// decimal keeps the total exact.
        /// </summary>
        public decimal total_amount { get; set; }
        public int status { get; set; }
    }
}
