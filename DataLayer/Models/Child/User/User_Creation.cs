/*
 * Maps a tbl_users row and adds two unmapped fields, Message and Success, that carry a result back
 * with the user without being stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.User
{
    [Table("tbl_users")]
    public class User_Creation
    {
        /// <summary>
        /// id is the table key. UserId is a separate int with no key or uniqueness attribute.
        /// </summary>
        [Key]
        public int id { get; set; }
        public int UserId { get; set; }
        public string name { get; set; }
        public string Email { get; set; }
        public int company_Id { get; set; }
        public string Role { get; set; }
        public string PhoneNumber { get; set; }
        public string ProfilePhoto { get; set; }
        /// <summary>
        /// status defaults to true, so a new user object is active unless the caller sets it false.
        /// </summary>
        public bool status { get; set; } = true;
        [NotMapped]
        public string Message { get; set; }
        [NotMapped]
        public bool Success { get; set; }
    }
}
