using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using DataLayer.Models.Child.Driver;
using DataLayer.Models.Child.Vehicle;

namespace DataLayer.Models.Response.Trip
{
    /// <summary>Driver dashboard. As the row of procedure SP_DriverDashbaord it carries Istrip_start and Summary (JSON list of the driver's trips with their TripStatus); the tenant service fills vehicle/driver/helper instead.</summary>
    [Keyless]
    public class TripDriverResponseDto
    {
        [NotMapped]
        public VehicleDetail vehicle { get; set; }
        [NotMapped]
        public DriverAccount driver { get; set; }
        [NotMapped]
        public DriverAccount helper { get; set; }
        public int Istrip_start { get; set; }
        public string Summary { get; set; }
    }
}
