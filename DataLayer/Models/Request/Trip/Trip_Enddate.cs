/*
 * Closes trip Tripid with the end time, the end location text and its coordinates.
 */
namespace DataLayer.Models.Request.Trip
{
    public class Trip_Enddate
    {
        public int Tripid { get; set; }
        public DateTime? Enddate { get; set; }
        public string Enddateendloc { get; set; }
        public string Endloccoordinates { get; set; }
    }
}
