/*
 * Maps a child_users row: a user's integer id, user name and email address.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Inspection
{
    [Table("child_users")]
    public class Child_User
    {
        [Key] public int id { get; set; }
        public string user_name { get; set; }
        public string email { get; set; }
    }
}
