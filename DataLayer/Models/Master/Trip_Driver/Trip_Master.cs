using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Trip_Driver
{
    /// <summary>An own-driver trip. TripStatus is "Pending", then "Started", then "Ended" (or "Cancelled"); Vehicleid is a Vehicle_Creation Id and Driverid a CaraiUser_Creation Id.</summary>
    [Table("Trip_Master")]
    public class Trip_Master
    {
        [Key]
        public int Id { get; set; }
        public string Trip_No { get; set; }
        public int? Driverid { get; set; }
        public int? Vehicleid { get; set; }
        public string Startlocation { get; set; }
        public string Droplocation { get; set; }
        public DateTime? Traveldate { get; set; }
        public string TripStatus { get; set; }
        public DateTime? Startdate { get; set; }
        public string Startloccoordinates { get; set; }
        public DateTime? Enddate { get; set; }
        public string Endlocation { get; set; }
        public string Endloccoordinates { get; set; }
        public DateTime? Createdon { get; set; }
    }
}
