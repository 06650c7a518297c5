/*
 * Request to create a notification from one user id to another, with a title, text, read flag,
 * status and the receiver's mail address.
 */
namespace DataLayer.Models.Request.Notification
{
    public class Create_Mobnotification
    {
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
