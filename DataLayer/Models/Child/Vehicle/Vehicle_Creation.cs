/*
 * Maps one Vehicle_Creation row: an Id key, number, type, make and model strings, a nullable
 * status and a creation time.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Vehicle
{
    /// <summary>A fleet truck of the own-driver product; Status false means inactive.</summary>
    [Table("Vehicle_Creation")]
    public class Vehicle_Creation
    {
        [Key]
        public int Id { get; set; }
        public string Vehicle_No { get; set; }
        public string Vehicle_Type { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// Status is nullable, so a null status is neither true nor false, and a check written as
        /// Status == false passes over it.
        /// </summary>
        public bool? Status { get; set; }
        public DateTime? Createdon { get; set; }
    }
}
