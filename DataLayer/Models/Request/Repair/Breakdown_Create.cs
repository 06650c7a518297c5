/*
 * Request reporting a breakdown on a trip, with a reason, a description and the position as
 * latitude and longitude strings.
 */
namespace DataLayer.Models.Request.Repair
{
    public class Breakdown_Create
    {
        public int trip_id { get; set; }
        public string reason { get; set; }
        public string description { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string created_by { get; set; }
    }
}
