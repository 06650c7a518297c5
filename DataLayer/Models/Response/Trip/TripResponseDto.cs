/*
 * Groups the vehicle, driver and helper of one trip; the helper is a second DriverAccount.
 */
using DataLayer.Models.Child.Driver;
using DataLayer.Models.Child.Vehicle;

namespace DataLayer.Models.Response.Trip
{
    public class TripResponseDto
    {
        public VehicleDetail vehicle { get; set; }
        public DriverAccount driver { get; set; }
        public DriverAccount helper { get; set; }
    }
}
