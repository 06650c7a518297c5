/*
 * Request to update the repair component named by id; quantity, price and status are nullable, so
 * each can be left unset.
 */
namespace DataLayer.Models.Request.Repair
{
    public class RepairComponent_Update
    {
        public int id { get; set; }
        public string component_name { get; set; }
        public string description { get; set; }
        public int? quantity { get; set; }
        public decimal? unit_price { get; set; }
        public int? status { get; set; }
        public string modified_by { get; set; }
    }
}
