/*
 * Maps an invoice_log row: one action on an invoice, linked by invoice_id, with an int status, the
 * action text and who created it when.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Invoice
{
    /// <summary>One change of an invoice (table "invoice_log").</summary>
    [Table("invoice_log")]
    public class Invoice_Log
    {
        [Key] public int id { get; set; }
        public int invoice_id { get; set; }
        public int status { get; set; }
        public string action { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
    }
}
