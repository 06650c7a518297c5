using Microsoft.EntityFrameworkCore;

namespace DataLayer.Models.Response.OwnDriver_res
{
    /// <summary>Row of procedure SP_Get_DriverViewDetails: a user with the counts of the trips they drive.</summary>
    [Keyless]
    public class CaraiUserServiceDetails
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Role { get; set; }
        public int TotalTrips { get; set; }
        public int PendingTrips { get; set; }
        public int StartedTrips { get; set; }
        public int EndedTrips { get; set; }
    }
}
