using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Vehicle
{
    /// <summary>A tenant vehicle (DBContext set Vehicle); Tripid is the trip it is assigned to.</summary>
    [Table("Vehicle")]
    public class VehicleDetail
    {
        [Key]
        public int Vehicleid { get; set; }
        public string Vehicleno { get; set; }
        public string Vehiclecode { get; set; }
        public string Name { get; set; }
        public string Makename { get; set; }
        public string Modelname { get; set; }
        public string Domainname { get; set; }
        public int? Tripid { get; set; }
    }
}
