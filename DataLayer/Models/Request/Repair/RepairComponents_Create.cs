/*
 * Request to create a repair component with a name, description, quantity, unit price and creator.
 */
namespace DataLayer.Models.Request.Repair
{
    public class RepairComponents_Create
    {
        public string component_name { get; set; }
        public string description { get; set; }
        public int quantity { get; set; }
        public decimal unit_price { get; set; }
        public string created_by { get; set; }
    }
}
