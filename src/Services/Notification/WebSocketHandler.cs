/*
 * Keeps one WebSocket per user id in a static dictionary shared by every instance, so any handler
 * can send to a socket registered through another. OnConnectedAsync registers a socket and keeps
 * reading until the client closes. SendMessageAsync writes a text frame when the socket is open,
 * and OnDisconnectedAsync unregisters and closes it.
 */
using BusinessRepository.IServices.INotification;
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
        /// <summary>
        /// A later connection with the same user id replaces the earlier entry, so only the newest
        /// socket per id receives messages.
        /// </summary>
        private static readonly ConcurrentDictionary<string, WebSocket> _sockets = new ConcurrentDictionary<string, WebSocket>();

        public async Task OnConnectedAsync(WebSocket socket, string userId)
        {
            _sockets[userId] = socket;
            byte[] buffer = new byte[1024 * 4];
            while (socket.State == WebSocketState.Open)
            {
                // Incoming data is read into the 4 KB buffer and discarded; reading is how the
                // close frame is noticed, so the returned task ends only when the socket closes or
                // a receive fails.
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
            // A null id, an unknown id or a socket that is not open makes the send a silent no-op;
            // otherwise the whole message goes out as one UTF-8 text frame.
            if (userId != null && _sockets.TryGetValue(userId, out var socket) && socket.State == WebSocketState.Open)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes(message);
                await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, System.Threading.CancellationToken.None);
            }
        }
        public async Task OnDisconnectedAsync(string userId, WebSocket socket)
        {
            // Removes the entry only if it still maps to this same socket, so a newer socket
            // stored under the same id stays registered.
            _sockets.TryRemove(new KeyValuePair<string, WebSocket>(userId, socket));
            if (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseReceived)
            {
                await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closed", System.Threading.CancellationToken.None);
            }
        }
    }

}
