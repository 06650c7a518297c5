/*
 * Names one truck by its Id, as a request body.
 */
namespace DataLayer.Models.Request.Truck
{
    public class Truck_Request
    {
        public int Id { get; set; }
    }
}
