/*
 * Sends the account-deleted notice to the user's e-mail address through the shared SendEmail
 * helper.
 */
using DataLayer.Models.Authentication.User;
using DataLayer.Models.Email;

namespace BusinessRepository.Services.Email_Notification
{
    public partial class Email_Notification_Service
    {
        /// <summary>Tells a user that their account has been deleted.</summary>
        public Task SendTruckDeletingCustomEmail(ApplicationUser user, string domainname)
        {
            // SendEmail runs synchronously and a completed task is returned. Sending therefore
            // ends before the caller's await resumes, and any exception is thrown from the call
            // itself.
            SendEmail(new Message(new[] { user.Email }, "Your account has been deleted",
                $"Hello {user.UserName},<br/>your account at {domainname} has been deleted."));
            return Task.CompletedTask;
        }
    }
}
