/*
 * Shapes one row of a mobile trip listing: the trip, its customer, vehicle, driver, helper,
 * locations and delivery counts. [Keyless] lets Entity Framework Core read rows of this type from
 * a query without a primary key.
 */
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Models.Response.Trip
{
    /// <summary>A trip as the mobile app lists it, with delivery counts; also the row of procedure SP_TripsMobile.</summary>
    [Keyless]
    public class Getall_Mobile
    {
        /// <summary>
        /// Tripid and the four counts below are non-nullable ints, while every other id and every
        /// date in this class is nullable.
        /// </summary>
        public int Tripid { get; set; }
        public string Trip_No { get; set; }
        public int? Jobid { get; set; }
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
        public string Lastkmtravelled { get; set; }
        public string Lastfueltank { get; set; }
        public int? Driverid { get; set; }
        public string Drivername { get; set; }
        public string Driverphno { get; set; }
        public DateTime? Startdate { get; set; }
        public int? HelperId { get; set; }
        public string HelperDriverName { get; set; }
        public string HelperDriverPhno { get; set; }
        public DateTime? Lastservicedate { get; set; }
        /// <summary>
        /// Coordinates are kept as strings, not numbers, so nothing here parses or checks them.
        /// </summary>
        public string Startloccoordinates { get; set; }
        public string Startlocation { get; set; }
        public string Dropcoordinates { get; set; }
        public string Droplocation { get; set; }
        public DateTime? Traveldate { get; set; }
        public string Image { get; set; }
        public string Helperimage { get; set; }
        /// <summary>
        /// The four counts are independent properties; nothing in this class keeps them consistent
        /// with one another.
        /// </summary>
        public int TotalCount { get; set; }
        public int Pendingcount { get; set; }
        public int DeliverCount { get; set; }
        public int DeliveredCount { get; set; }
        public string CurrentTrip { get; set; }
        public string TripSchedule { get; set; }
    }
}
