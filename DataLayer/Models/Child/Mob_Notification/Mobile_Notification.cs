/*
 * Maps a mobile_notification row: a titled message from FromUserId to ToUserId, with the
 * recipient's email and creation time.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Mob_Notification
{
    /// <summary>A notification from one user to another; Status holds "true"/"false" as text.</summary>
    [Table("mobile_notification")]
    public class Mobile_Notification
    {
        [Key]
        public int Id { get; set; }
        /// <summary>
        /// IsRead is nullable, so a row may have no read state rather than false.
        /// </summary>
        public bool? IsRead { get; set; }
        public string Description { get; set; }
        public string Title { get; set; }
        public int FromUserId { get; set; }
        public int ToUserId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string Status { get; set; }
        public string ToUserMail { get; set; }
    }
}
