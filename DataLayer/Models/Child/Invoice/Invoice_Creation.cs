/*
 * Maps an invoice row tied to one repair by repair_id and to a user, with invoice and due dates, a
 * total, a status and created and modified stamps.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Invoice
{
    /// <summary>An invoice of a repair (table "invoice").</summary>
    [Table("invoice")]
    public class Invoice_Creation
    {
        [Key] public int id { get; set; }
        public string invoice_refno { get; set; }
        public int repair_id { get; set; }
        public int user_id { get; set; }
        public DateTime? invoice_date { get; set; }
        public DateTime? due_date { get; set; }
        /// <summary>
        /// total_amount is decimal, like the billed component prices, so sums carry no binary
        /// rounding.
        /// </summary>
        public decimal total_amount { get; set; }
        public int status { get; set; }
        public string remarks { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
        public string modified_by { get; set; }
        public DateTime? modified_at { get; set; }
    }
}
