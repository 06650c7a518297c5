/*
 * Maps one row of the CaraiUser_Creation table, keyed by Id, holding a user's name, email, phone
 * number, role and Cesc_id number.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.User_Master
{
    [Table("CaraiUser_Creation")]
    public class CaraiUser_Creation
    {
        [Key]
        public int Id { get; set; }
        public int Cesc_id { get; set; }
        public string name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Role { get; set; }
    }
}
