/*
 * Declares notification operations: a push send by device token, title, body and platform, plus
 * creating, listing and status-updating company notifications by domain name. Separate list and
 * status-update methods for super admins and course admins take no domain name. NotifyUser takes a
 * user id and a message, both as strings.
 */
using DataLayer.Models.Child.Mob_Notification;
using DataLayer.Models.Notifications;
using DataLayer.Models.Request.Notification;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.INotification
{
    public interface INotificationService
    {
        Task SendNotificationAsync(string token, string title, string body,string platform);
        Task<Notification_Creation> CreateMobile_notification(Create_Mobnotification create_Mobnotification, string domainname);
        Task<List<NotificationWithUserDetails>> GetNotificationsByToUserAsync(int toUserId, string domainname);

        Task NotifyUser(string userId, string message);

        Task<bool> UpdatenotificationStatus(int userId, string domainname);

        Task<List<NotificationWithUserDetails>> GetNotificationssuperadmin(int toUserId);

        Task<bool> UpdatenotificationStatusSuperadmin(int userId);


        Task<List<NotificationWithUserDetails>> GetNotificationscourseadmin(int toUserId);

        Task<bool> UpdatenotificationStatuscourseadmin(int userId);
    }
}
