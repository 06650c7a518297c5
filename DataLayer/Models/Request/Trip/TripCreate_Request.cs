/*
 * Describes a new trip as a flat record: the job and customer, the vehicle with its make, model
 * and last readings, the driver and helper with names, phones and images, and where and when it
 * travels.
 */
namespace DataLayer.Models.Request.Trip
{
    /// <summary>
    /// Trip_UpdateRequest inherits this class, so each field added here is also accepted by trip
    /// updates.
    /// </summary>
    public class TripCreate_Request
    {
        /// <summary>
        /// The ids are nullable, so a trip can be sent without linking a job, customer, vehicle,
        /// driver or helper.
        /// </summary>
        public int? Jobid { get; set; }
        public int? Customerid { get; set; }
        public string Customername { get; set; }
        public string Customercode { get; set; }
        public string Saleordernos { get; set; }
        public string Deliverynotes { get; set; }
        public int? Vehicleid { get; set; }
        public string Name { get; set; }
        public string Vehiclecode { get; set; }
        public string Vehicleno { get; set; }
        public string Makename { get; set; }
        public string Modelname { get; set; }
        /// <summary>
        /// Distance and fuel readings are strings, so this type enforces no numeric range.
        /// </summary>
        public string Lastkmtravelled { get; set; }
        public string Lastfueltank { get; set; }
        public int? DriverId { get; set; }
        public string Drivername { get; set; }
        public string Driverphno { get; set; }
        public string Driverimage { get; set; }
        public int? HelperId { get; set; }
        public string HelperDriverName { get; set; }
        public string HelperDriverPhno { get; set; }
        public string Helperimage { get; set; }
        public DateTime? Lastservicedate { get; set; }
        public DateTime? Traveldate { get; set; }
        /// <summary>
        /// Coordinates are text, and this type does not define their format.
        /// </summary>
        public string Startloccoordinates { get; set; }
        public string Startlocation { get; set; }
        public string Dropcoordinates { get; set; }
        public string Droplocation { get; set; }
        public string Mobileno { get; set; }
        public int? Store { get; set; }
    }
}
