/*
 * Request to change a component line's quantity or unit price; both fields are nullable.
 */
namespace DataLayer.Models.Request.Invoices
{
    public class Update_Invoicerepaicomp
    {
        public int id { get; set; }
        public int? quantity { get; set; }
        public decimal? unit_price { get; set; }
        public string modified_by { get; set; }
    }
}
