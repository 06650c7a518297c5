/*
 * Wraps a single Vehicle_Creation, from DataLayer.Models.Child.Vehicle, as the body of a truck
 * create request.
 */
using DataLayer.Models.Child.Vehicle;

namespace DataLayer.Models.Request.Truck
{
    public class CreateTruck_Details_Request
    {
        public Vehicle_Creation vehicle_Creations { get; set; }
    }
}
