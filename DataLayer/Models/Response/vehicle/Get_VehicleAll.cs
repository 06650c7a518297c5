using Microsoft.EntityFrameworkCore;

namespace DataLayer.Models.Response.vehicle
{
    /// <summary>Row of procedure SP_GetvehicleAll: an active truck and the unfinished trip it is on, if any.</summary>
    [Keyless]
    public class Get_VehicleAll
    {
        public int Id { get; set; }
        public string Vehicle_No { get; set; }
        public string Vehicle_Type { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public int? Tripid { get; set; }
        public string Trip_No { get; set; }
    }
}
