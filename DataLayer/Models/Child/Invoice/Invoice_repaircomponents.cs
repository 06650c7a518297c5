/*
 * Maps an invoice_repaircomponents row: a line on an invoice that links to a repair component and
 * keeps its own name, quantity and prices.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Invoice
{
    /// <summary>One repair component billed on an invoice (table "invoice_repaircomponents").</summary>
    [Table("invoice_repaircomponents")]
    public class Invoice_repaircomponents
    {
        [Key] public int id { get; set; }
        public int invoice_id { get; set; }
        public int repair_component_id { get; set; }
        public string component_name { get; set; }
        public int quantity { get; set; }
        public decimal unit_price { get; set; }
        /// <summary>
        /// total_price is a stored column; this class does not derive it from quantity and
        /// unit_price.
        /// </summary>
        public decimal total_price { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
        public string modified_by { get; set; }
        public DateTime? modified_at { get; set; }
    }
}
