/*
 * SignalR hub through which a caller can push a message to every connection of one user under
 * ReceiveNotification; the connect and disconnect overrides only defer to the base hub.
 */
using Microsoft.AspNetCore.SignalR;
using System.Collections.Concurrent;
namespace BusinessRepository.Services.Notification
{
    public class TripNotificationHub : Hub
    {
        public async Task SendNotification(string userId, string message)
        {
            await Clients.User(userId).SendAsync("ReceiveNotification", message);
        }

        public override async Task OnConnectedAsync()
        {
            await base.OnConnectedAsync();
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            await base.OnDisconnectedAsync(exception);
        }
    }
}
