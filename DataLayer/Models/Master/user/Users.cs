using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.user
{
    /// <summary>A user as notifications name it (sender and receiver).</summary>
    [Table("users")]
    public class Users
    {
        [Key]
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string UserImage { get; set; }
    }
}
