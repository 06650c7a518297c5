/*
 * Maps TripSnap rows, each a slimmer copy of a trip's fields with its own Snapid key, the Tripid
 * of the trip it copies, a Latest_flg marker and an Addtime.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataLayer.Enums;

namespace DataLayer.Models.Child.Trip
{
    /// <summary>A copy of a trip as it was after one change (DBContext set TripSnap); Latest_flg 1 marks the newest.</summary>
    [Table("TripSnap")]
    public class Trip_Creation_SNAP
    {
        [Key]
        public int Snapid { get; set; }
        /// <summary>
        /// Tripid is a plain int with no key or foreign key attribute, so many snapshots can share
        /// one trip id.
        /// </summary>
        public int Tripid { get; set; }
        public string Trip_No { get; set; }
        public string Domainname { get; set; }
        public int Version { get; set; }
        public int Versionstate { get; set; }
        public DataState DataState { get; set; }
        public int? Jobid { get; set; }
        public int? Vehicleid { get; set; }
        public int? Driverid { get; set; }
        public int? HelperId { get; set; }
        public string Vehicleno { get; set; }
        public string Drivername { get; set; }
        public string HelperDriverName { get; set; }
        public DateTime? Traveldate { get; set; }
        public DateTime? Startdate { get; set; }
        public DateTime? Enddate { get; set; }
        public string Startlocation { get; set; }
        public string Droplocation { get; set; }
        public string Currentloccoordinates { get; set; }
        public string Endlocation { get; set; }
        /// <summary>
        /// Latest_flg is an int, not a bool, so values other than 0 and 1 can be stored.
        /// </summary>
        public int Latest_flg { get; set; }
        /// <summary>
        /// Addtime is nullable and has no default, so it stays null unless the code that adds the
        /// snapshot fills it.
        /// </summary>
        public DateTime? Addtime { get; set; }
    }
}
