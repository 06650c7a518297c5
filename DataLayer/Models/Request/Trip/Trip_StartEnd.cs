/*
 * Starts trip Tripid with the start time, the start location text and its coordinates.
 */
namespace DataLayer.Models.Request.Trip
{
    public class Trip_StartEnd
    {
        public int Tripid { get; set; }
        public DateTime? Startdate { get; set; }
        public string Startloccoordinates { get; set; }
        public string Startlocation { get; set; }
    }
}
