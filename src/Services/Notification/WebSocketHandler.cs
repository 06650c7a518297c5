using BusinessRepository.IServices.INotification;
using DataLayer.Models.WebSocket;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Quartz;
using System;
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Notification
{
    public class WebSocketHandler
    {
        public async Task OnConnectedAsync(WebSocket socket, string userId)
        {
            byte[] buffer = new byte[1024 * 4];
            while (socket.State == WebSocketState.Open)
            {
                var received = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), System.Threading.CancellationToken.None);
                if (received.MessageType == WebSocketMessageType.Close)
                {
                    await OnDisconnectedAsync(userId, socket);
                    break;
                }
            }
        }

        public async Task SendMessageAsync(string userId, string message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
        }
        public async Task OnDisconnectedAsync(string userId, WebSocket socket)
        {
            
        }
    }

}
