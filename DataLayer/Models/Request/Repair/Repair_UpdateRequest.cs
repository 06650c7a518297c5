/*
 * Request body that changes one repair, found by id: vehicle number, description, optional start
 * and end dates, and modified_by.
 */
namespace DataLayer.Models.Request.Repair
{
    public class Repair_UpdateRequest
    {
        public int id { get; set; }
        public string vehicle_no { get; set; }
        public string description { get; set; }
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        public string modified_by { get; set; }
    }
}
