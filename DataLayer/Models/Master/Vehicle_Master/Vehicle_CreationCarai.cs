/*
 * Maps one row of the Vehicle_CreationCarai table, keyed by Id, holding the vehicle's number,
 * type, make and model as strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Vehicle_Master
{
    /// <summary>A vehicle registered by a Carai user (User_Id).</summary>
    [Table("Vehicle_CreationCarai")]
    public class Vehicle_CreationCarai
    {
        [Key]
        public int Id { get; set; }
        /// <summary>
        /// Non-nullable int, so a vehicle built without an owner carries 0.
        /// </summary>
        public int User_Id { get; set; }
        public string Vehicle_No { get; set; }
        public string Vehicle_Type { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
    }
}
