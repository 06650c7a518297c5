/*
 * Holds the notification service's injected configuration, its WebSocket handler, and the SignalR
 * hub context for TripNotificationHub.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;

namespace BusinessRepository.Services.Notification
{
    public partial class NotificationService
    {
        /// <summary>
        /// Static, so one HttpClient and its connections are reused across every instance and call.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();
        private readonly IConfiguration _configuration;
        private readonly WebSocketHandler _webSocketHandler;
        private readonly IHubContext<TripNotificationHub> _hubContext;

        public NotificationService(IConfiguration configuration, WebSocketHandler webSocketHandler, IHubContext<TripNotificationHub> hubContext)
        {
            _configuration = configuration;
            _webSocketHandler = webSocketHandler;
            _hubContext = hubContext;
        }
    }
}
