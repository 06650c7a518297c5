using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Authentication.User
{
    /// <summary>An administrator of the trip product; admins may share a phone or email with users.</summary>
    [Table("tbl_Trip_superAdmin")]
    public class Trip_superAdmin
    {
        [Key]
        public int Id { get; set; }
        public string Email { get; set; }
        public string Role { get; set; }
        public bool IsDeleted { get; set; }
    }
}
