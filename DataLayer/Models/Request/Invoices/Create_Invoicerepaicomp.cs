/*
 * Request adding a repair component line, named by repair_component_id, with its quantity, unit
 * price and creator.
 */
namespace DataLayer.Models.Request.Invoices
{
    public class Create_Invoicerepaicomp
    {
        public int repair_component_id { get; set; }
        public int quantity { get; set; }
        public decimal unit_price { get; set; }
        public string created_by { get; set; }
    }
}
