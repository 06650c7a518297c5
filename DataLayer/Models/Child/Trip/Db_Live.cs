/*
 * Carries one trip event as Firebase_services.Db_connection writes it to the live feed, where its
 * ID becomes the last part of the record's path.
 */
namespace DataLayer.Models.Child.Trip
{
    /// <summary>One live-feed record of a trip event.</summary>
    public class Db_Live
    {
        public long ID { get; set; }
        public string lastupdatedtime { get; set; }
        public string Tripid { get; set; }
        public string Drivername { get; set; }
        public string Drivernumber { get; set; }
        public string Location { get; set; }
        public string LocLink { get; set; }
        public string Vehno { get; set; }
        public string Title { get; set; }
        public string TripStatus { get; set; }
        public string Profile { get; set; }
        /// <summary>
        /// Latitude and Longitude are text while River_Latitude and River_Longitude are doubles, so
        /// the record carries one pair of coordinates as strings and another as numbers.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public double River_Latitude { get; set; }
        public double River_Longitude { get; set; }
    }
}
