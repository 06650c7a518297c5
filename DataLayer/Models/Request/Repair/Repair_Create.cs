/*
 * Request to open a repair for a user and a vehicle, optionally tied to a trip, with an inspection
 * id and nullable start and end dates.
 */
namespace DataLayer.Models.Request.Repair
{
    public class Repair_Create
    {
        public string inspection_id { get; set; }
        public int? trip_id { get; set; }
        public int user_id { get; set; }
        public string vehicle_no { get; set; }
        public string description { get; set; }
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        public string created_by { get; set; }
    }
}
