/*
 * Stores, lists and marks as read the in-app notifications, and pushes live messages over a raw
 * WebSocket, SignalR and an HTTP push endpoint. Notification rows keep their read state as the
 * text "false" or "true". Every list method returns only "false" rows for one recipient, joined
 * with the sender's name and image, and every update method flips the first such row to "true".
 * The domain-name methods choose the database context from their argument, while the superadmin
 * and courseadmin variants always use a fixed context name.
 */
using BusinessRepository.IServices.INotification;
using DataLayer.DBContext;
using DataLayer.Models.Child.Mob_Notification;
using DataLayer.Models.Master.user;
using DataLayer.Models.Notifications;
using DataLayer.Models.Request.Notification;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Net.WebSockets;
using System.Text.Json;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Notification
{
    public partial class NotificationService : INotificationService
    {

        /// <summary>
        /// Posts one push message to the URL stored under the Firebase:PushUrl configuration key,
        /// addressed to a single device token with high priority and the default sound. The
        /// anonymous object's property names become the JSON field names. A non-success status
        /// makes EnsureSuccessStatusCode throw HttpRequestException, so failures reach callers as
        /// exceptions.
        /// </summary>
        public async Task SendNotificationAsync(string token, string title, string body, string platform)
        {
            // Define the message construction inside the mobile Notification call
            var message = new
            {
                to = token,
                notification = new
                {
                    title = title,
                    body = body,
                    priority = "high",
                    sound = "default"
                }
            };
            (await Http.PostAsJsonAsync(_configuration["Firebase:PushUrl"], message)).EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Saves a notification into the context named by domainname after validating both users.
        /// Both existence queries run before either result is checked, and the sender is checked
        /// first. When both ids are missing, only the FromUserId error comes back.
        /// </summary>
        public async Task<Notification_Creation> CreateMobile_notification(Create_Mobnotification create_Mobnotification,string domainname)
        {
                var _context = DBContext.GetDbContext(domainname);
            var fromUserExists = await _context.Users
                .AnyAsync(u => u.UserId == create_Mobnotification.FromUserId);

            var toUserExists = await _context.Users
                .AnyAsync(u => u.UserId == create_Mobnotification.ToUserId);

            if (!fromUserExists)
            {
                return new Notification_Creation { Error = "FromUserId does not exist.", ErrorMessage = "Invalid FromUserId." ,NotSaved="Notificaiton not save" };
            }

            if (!toUserExists)
            {
                return new Notification_Creation { Error = "ToUserId does not exist.", ErrorMessage = "Invalid ToUserId.", NotSaved = "Notificaiton not save" };
            }
            
            // A null ToUserMail is rejected with only NotSaved set, leaving Error and ErrorMessage
            // empty.
            if(create_Mobnotification.ToUserMail==null)
            {
                return new Notification_Creation { NotSaved = "Notificaiton not save" };
            }

            // Status is copied exactly as supplied; only rows whose Status is exactly "false" are
            // later listed and marked read.
            var notification = new Mobile_Notification
            {
                IsRead = create_Mobnotification.IsRead,
                Description = create_Mobnotification.Description,
                Title = create_Mobnotification.Title,
                FromUserId = create_Mobnotification.FromUserId,
                ToUserId = create_Mobnotification.ToUserId,
                CreatedDate = create_Mobnotification.CreatedDate,
                Status = create_Mobnotification.Status,
                ToUserMail = create_Mobnotification.ToUserMail
            };

            _context.Mobile_Notification.Add(notification);
            // The save completes before the success result is built, so a database failure
            // surfaces as an exception rather than as a NotSaved result.
            await _context.SaveChangesAsync();
      
                return new Notification_Creation { Saved = "Notification saved", };
           
        }
        /// <summary>
        /// Lists unread notifications addressed to toUserId in the chosen context. The inner join
        /// on FromUserId drops any notification whose sender has no Users row. The Status test is
        /// an exact string match, so rows holding "False" are not returned.
        /// </summary>
        public async Task<List<NotificationWithUserDetails>> GetNotificationsByToUserAsync(int toUserId, string domainname)
        {
                 var _context = DBContext.GetDbContext(domainname);
            var result = await _context.Mobile_Notification.Where(a => a.Status == "false").Join(
                _context.Users,
                notification => notification.FromUserId,
                user => user.UserId,
                (notification, user) => new
                {
                    notification.CreatedDate,
                    notification.Description,
                    notification.Id,
                    notification.FromUserId,
                    notification.ToUserId,
                    notification.Status,
                    user.UserImage,
                    user.UserName
                }).Where(n => n.ToUserId == toUserId)
                .Select(n => new NotificationWithUserDetails
                {
                    Id = n.Id,
                    UserName=n.UserName,
                    Description = n.Description,
                    CreatedDate = n.CreatedDate,
                    Status = n.Status,
                    UserImage = n.UserImage,
                    FromUserId = n.FromUserId,
                    ToUserId = n.ToUserId


                })
          
                .ToListAsync();

            return result;
        }
        /// <summary>
        /// Sends the same text over the user's raw WebSocket and then to the user's SignalR
        /// connections under ReceiveNotification. The WebSocket step does nothing when the user has
        /// no open socket. A null message, however, throws there, before SignalR is reached.
        /// </summary>
        public async Task NotifyUser(string userId, string message)
        {
            await _webSocketHandler.SendMessageAsync(userId, message);
            await _hubContext.Clients.User(userId).SendAsync("ReceiveNotification", message);
        }

        /// <summary>
        /// Marks the first unread notification for userId as read and reports whether one was
        /// found; each call clears at most one row. The row matched on "false", so bool.Parse gives
        /// false and negation gives true. ToLower then stores "true" rather than "True", keeping
        /// the lower-case form the queries compare against.
        /// </summary>
        public async Task<bool> UpdatenotificationStatus(int userId, string domainname)
        {
                 var _context = DBContext.GetDbContext(domainname);
            var notification = await _context.Mobile_Notification.FirstOrDefaultAsync(n => n.ToUserId == userId && n.Status == "false");
            if (notification != null)
            {
                bool currentStatus = bool.Parse(notification.Status); // Convert the string to a boolean
                notification.Status = (!currentStatus).ToString().ToLower(); // Toggle the status and convert back to a string
                _context.Mobile_Notification.Update(notification);
                await _context.SaveChangesAsync();
                return true;
            }
            return false;
        }


        /// <summary>
        /// Same listing as GetNotificationsByToUserAsync, but always reading a fixed context name
        /// instead of one chosen by domain name.
        /// </summary>
        public async Task<List<NotificationWithUserDetails>> GetNotificationssuperadmin(int toUserId)
        {
            var _context = DBContext.GetDbContext("PeltaLioCore");
            var result = await _context.Mobile_Notification.Where(a => a.Status == "false").Join(
                _context.Users,
                notification => notification.FromUserId,
                user => user.UserId,
                (notification, user) => new
                {
                    notification.CreatedDate,
                    notification.Description,
                    notification.Id,
                    notification.FromUserId,
                    notification.ToUserId,
                    notification.Status,
                    user.UserImage,
                    user.UserName
                }).Where(n => n.ToUserId == toUserId)
                .Select(n => new NotificationWithUserDetails
                {
                    Id = n.Id,
                    UserName = n.UserName,
                    Description = n.Description,
                    CreatedDate = n.CreatedDate,
                    Status = n.Status,
                    UserImage = n.UserImage,
                    FromUserId = n.FromUserId,
                    ToUserId = n.ToUserId


                })

                .ToListAsync();

            return result;
        }

        /// <summary>
        /// Same read-marking as UpdatenotificationStatus, against the same fixed context that
        /// GetNotificationssuperadmin reads.
        /// </summary>
        public async Task<bool> UpdatenotificationStatusSuperadmin(int userId)
        {
            var _context = DBContext.GetDbContext("PeltaLioCore");
            var notification = await _context.Mobile_Notification.FirstOrDefaultAsync(n => n.ToUserId == userId && n.Status == "false");
            if (notification != null)
            {
                bool currentStatus = bool.Parse(notification.Status); // Convert the string to a boolean
                notification.Status = (!currentStatus).ToString().ToLower(); // Toggle the status and convert back to a string
                _context.Mobile_Notification.Update(notification);
                await _context.SaveChangesAsync();
                return true;
            }
            return false;
        }


        /// <summary>
        /// Same listing again, against a second fixed context name.
        /// </summary>
        public async Task<List<NotificationWithUserDetails>> GetNotificationscourseadmin(int toUserId)
        {
            var _context = DBContext.GetDbContext("PeltaLioTestCore");
            var result = await _context.Mobile_Notification.Where(a => a.Status == "false").Join(
                _context.Users,
                notification => notification.FromUserId,
                user => user.UserId,
                (notification, user) => new
                {
                    notification.CreatedDate,
                    notification.Description,
                    notification.Id,
                    notification.FromUserId,
                    notification.ToUserId,
                    notification.Status,
                    user.UserImage,
                    user.UserName
                }).Where(n => n.ToUserId == toUserId)
                .Select(n => new NotificationWithUserDetails
                {
                    Id = n.Id,
                    UserName = n.UserName,
                    Description = n.Description,
                    CreatedDate = n.CreatedDate,
                    Status = n.Status,
                    UserImage = n.UserImage,
                    FromUserId = n.FromUserId,
                    ToUserId = n.ToUserId


                })

                .ToListAsync();

            return result;
        }

        /// <summary>
        /// Same read-marking, against the context that GetNotificationscourseadmin reads.
        /// </summary>
        public async Task<bool> UpdatenotificationStatuscourseadmin(int userId)
        {
            var _context = DBContext.GetDbContext("PeltaLioTestCore");
            var notification = await _context.Mobile_Notification.FirstOrDefaultAsync(n => n.ToUserId == userId && n.Status == "false");
            if (notification != null)
            {
                bool currentStatus = bool.Parse(notification.Status); // Convert the string to a boolean
                notification.Status = (!currentStatus).ToString().ToLower(); // Toggle the status and convert back to a string
                _context.Mobile_Notification.Update(notification);
                await _context.SaveChangesAsync();
                return true;
            }
            return false;
        }
    }

}
