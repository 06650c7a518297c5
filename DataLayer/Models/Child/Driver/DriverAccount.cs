using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Driver
{
    /// <summary>A tenant driver. Tripid is the trip it drives, Tripid_helper the trip it helps on; Branch is a BranchMaster Id.</summary>
    [Table("DriverAccount")]
    public class DriverAccount
    {
        [Key]
        public int Driverid { get; set; }
        public string Drivername { get; set; }
        public string Phoneno { get; set; }
        public string Image { get; set; }
        public string Domainname { get; set; }
        public int? Tripid { get; set; }
        public int? Tripid_helper { get; set; }
        public int? Branch { get; set; }
        public double? DriverLoginLat { get; set; }
        public double? DriverLoginLon { get; set; }
        public string DriverLoginLocation { get; set; }
    }
}
