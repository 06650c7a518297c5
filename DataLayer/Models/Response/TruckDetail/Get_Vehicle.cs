/*
 * Holds one truck row read without a key: its number, type, make, model and a Status that can be
 * true, false or null.
 */
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Models.Response.TruckDetail
{
    /// <summary>Row of procedure SP_GetTruck.</summary>
    [Keyless]
    public class Get_Vehicle
    {
        public int Id { get; set; }
        public string Vehicle_No { get; set; }
        public string Vehicle_Type { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public bool? Status { get; set; }
    }
}
