/*
 * One inspection in a list: reference id, vehicle, technician, customer, status, location, make,
 * model, timing and score.
 */
namespace DataLayer.Models.Response.Inspection
{
    public class inspectionList
    {
        public int inspection_id { get; set; }
        public string inspection_refid { get; set; }
        /// <summary>
        /// start_date is text while the other times are DateTime?, so it is not parsed here.
        /// </summary>
        public string start_date { get; set; }
        public string vehicle_no { get; set; }
        public string technician { get; set; }
        public string customername { get; set; }
        public int? status { get; set; }
        public DateTime? inspection_start_at { get; set; }
        /// <summary>
        /// Latitude and longitude are strings; this type checks no numeric range.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string make_type { get; set; }
        public string model { get; set; }
        public DateTime? completed_at { get; set; }
        public DateTime? inspection_end_at { get; set; }
        public string saferty_score { get; set; }
    }
}
