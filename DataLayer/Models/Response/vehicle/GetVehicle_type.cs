/*
 * Holds one row of a vehicle type query, read keyless: just the Vehicle_Type string.
 */
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Models.Response.vehicle
{
    /// <summary>Row of procedure GET_VEHICLE_TYPE.</summary>
    [Keyless]
    public class GetVehicle_type
    {
        public string Vehicle_Type { get; set; }
    }
}
