/*
 * Imports EF Core for [Keyless], which lets the procedure's result rows map without a primary key.
 */
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Models.Response.OwnDriver_res
{
    /// <summary>Row of procedure SP_SERVICE_VIEW_GETVEHICLE.</summary>
    [Keyless]
    public class Vehicle_All
    {
        /// <summary>
        /// Because the type is keyless, Id is an ordinary column here, not a key.
        /// </summary>
        public int Id { get; set; }
        public int User_Id { get; set; }
        public string Vehicle_No { get; set; }
        public string Vehicle_Type { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Ownername { get; set; }
    }
}
