/*
 * Maps one row of the Trip_Creation table through Entity Framework data annotations. The row holds
 * the trip's key, its version fields, and the customer, vehicle, driver, helper and location
 * details stored next to their ids. The name, number, phone and image columns are plain strings
 * with no navigation properties. Nothing in this class ties them to the vehicle or driver rows, so
 * they hold only what was written into this row.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataLayer.Enums;
using DataLayer.Models.Child.Driver;

namespace DataLayer.Models.Child.Trip
{
    /// <summary>A tenant trip (DBContext set Trip_Creation). Tripid comes from a HiLo sequence, so it is known as soon as the trip is added. DriverAccount is filled by the service for the reply only.</summary>
    [Table("Trip_Creation")]
    public class Trip_Creation
    {
        /// <summary>
        /// Tripid is the only [Key], so it is the primary key. Trip_No is a separate string with no
        /// uniqueness attribute here.
        /// </summary>
        [Key]
        public int Tripid { get; set; }
        public string Trip_No { get; set; }
        public string Domainname { get; set; }
        /// <summary>
        /// Trip_Creation_SNAP has the same Version, Versionstate and DataState fields, so a
        /// snapshot can record these three values as they were.
        /// </summary>
        public int Version { get; set; }
        public int Versionstate { get; set; }
        public DataState DataState { get; set; }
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
        /// Kilometre and fuel readings are stored as strings, so any numeric comparison or sum
        /// needs parsing first.
        /// </summary>
        public string Lastkmtravelled { get; set; }
        public string Lastfueltank { get; set; }
        public int? Driverid { get; set; }
        public string Drivername { get; set; }
        public string Driverphno { get; set; }
        public string Driverimage { get; set; }
        public int? HelperId { get; set; }
        public string HelperDriverName { get; set; }
        public string HelperDriverPhno { get; set; }
        public string Helperimage { get; set; }
        public DateTime? Lastservicedate { get; set; }
        public DateTime? Traveldate { get; set; }
        public DateTime? Startdate { get; set; }
        public DateTime? Enddate { get; set; }
        /// <summary>
        /// Each location is a single coordinates string next to a name string, unlike
        /// TrackingPosition, which keeps latitude and longitude as separate doubles.
        /// </summary>
        public string Startloccoordinates { get; set; }
        public string Startlocation { get; set; }
        public string Dropcoordinates { get; set; }
        public string Droplocation { get; set; }
        public string Mobileno { get; set; }
        public string Currentloccoordinates { get; set; }
        public string CurrentloccoordinatesLink { get; set; }
        public string Endloccoordinates { get; set; }
        public string Endlocation { get; set; }
        public int? Store { get; set; }
        /// <summary>
        /// [NotMapped] keeps DriverAccount out of the table, so it is null on any trip read back
        /// from the database until code sets it.
        /// </summary>
        [NotMapped]
        public DriverAccount DriverAccount { get; set; }
    }
}
