/*
 * Puts a different vehicle on trip Tripid, giving the vehicle's id along with its number, code,
 * name, make and model.
 */
namespace DataLayer.Models.Request.Trip
{
    public class Assign_NewVehicle
    {
        public int Tripid { get; set; }
        public int? Vehicleid { get; set; }
        public string Vehicleno { get; set; }
        public string Vehiclecode { get; set; }
        public string Name { get; set; }
        public string Makename { get; set; }
        public string Modelname { get; set; }
    }
}
