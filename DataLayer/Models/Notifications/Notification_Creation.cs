/*
 * Reports how creating a notification went, using four string fields rather than a flag.
 */
namespace DataLayer.Models.Notifications
{
    /// <summary>Outcome of creating a notification.</summary>
    public class Notification_Creation
    {
        public string Saved { get; set; }
        public string NotSaved { get; set; }
        public string Error { get; set; }
        public string ErrorMessage { get; set; }
    }
}
