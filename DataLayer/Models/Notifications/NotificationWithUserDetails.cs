/*
 * A flat read model that joins a notification's text, date and status with a user's name and
 * image, and keeps both the sender and receiver ids.
 */
namespace DataLayer.Models.Notifications
{
    /// <summary>A notification with the sending user's name and image.</summary>
    public class NotificationWithUserDetails
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so a notification with no stored date can still be filled in.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
        public string Status { get; set; }
        public string UserImage { get; set; }
        public int FromUserId { get; set; }
        public int ToUserId { get; set; }
    }
}
