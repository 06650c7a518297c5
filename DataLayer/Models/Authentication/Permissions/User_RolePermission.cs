using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Authentication.Permissions
{
    /// <summary>A permission of a user's role within an organization.</summary>
    [Table("tbl_userrolepermission")]
    public class User_RolePermission
    {
        [Key]
        public int Id { get; set; }
        public int user_id { get; set; }
        public int org_id { get; set; }
    }
}
