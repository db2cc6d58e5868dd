/*
 * Keeps one client WebSocket to the backend's realtime endpoint and reads it in a background loop.
 * StartAsync connects and starts ReceiveAsync without awaiting it. RetrieveConnectionId waits on
 * the connected completion source, which the loop completes with the first message or faults on a
 * socket error. The socket and that source are shared by every call, and once the source is set,
 * later waits see the same outcome.
 */
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MyTV.RestService.Contracts;

namespace MyTV.RealtimeService
{
    /// <summary>
    /// The connection to the backend's realtime socket. The backend's first message is this
    /// connection's identifier; each later one is the ticket id of a playlist whose parse completed.
    /// </summary>
    public partial class RealtimeService
    {
        private readonly IMyTVServiceMapping serviceMapping;
        /// <summary>
        /// RunContinuationsAsynchronously stops waiting callers from resuming inline on the receive
        /// loop's thread when the id is set.
        /// </summary>
        private readonly TaskCompletionSource<string> connected = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        private ClientWebSocket socket;

        public RealtimeService(IMyTVServiceMapping serviceMapping)
        {
            this.serviceMapping = serviceMapping;
        }

        public async Task StartAsync(CancellationToken token = default)
        {
            // Only the first call connects; once socket is set, later calls return at once, even
            // after a failed connect or a close.
            if (this.socket != null)
            {
                return;
            }

            this.socket = new ClientWebSocket();
            var uri = new UriBuilder(this.serviceMapping.BaseUrl + this.serviceMapping.RealtimeUrl);
            // https becomes wss and any other scheme becomes ws, keeping the host and path.
            uri.Scheme = uri.Scheme == Uri.UriSchemeHttps ? "wss" : "ws";
            try
            {
                await this.socket.ConnectAsync(uri.Uri, token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                this.connected.TrySetException(e);
                throw;
            }

            // Not awaited: the loop lives until the socket closes, and a WebSocketException
            // reaches callers only through connected.
            _ = this.ReceiveAsync(this.socket);
        }

        public async Task StopAsync(CancellationToken token = default)
        {
            if (this.socket?.State == WebSocketState.Open)
            {
                await this.socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Starts the connection when needed and waits for the backend to name it.
        /// </summary>
        public async Task<string> RetrieveConnectionId(CancellationToken token = default)
        {
            await this.StartAsync(token).ConfigureAwait(false);
            return await this.connected.Task.WaitAsync(token).ConfigureAwait(false);
        }

        private async Task ReceiveAsync(ClientWebSocket webSocket)
        {
            var buffer = new byte[1024];
            try
            {
                while (webSocket.State == WebSocketState.Open)
                {
                    var message = new StringBuilder();
                    WebSocketReceiveResult result;
                    do
                    {
                        // One message may span several reads of up to 1024 bytes each; they are
                        // appended until EndOfMessage.
                        result = await webSocket.ReceiveAsync(buffer, CancellationToken.None).ConfigureAwait(false);
                        message.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    }
                    while (!result.EndOfMessage);

                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }

                    if (this.ConnectionId == null)
                    {
                        this.ConnectionId = message.ToString();
                        this.connected.TrySetResult(this.ConnectionId);
                    }
                    else
                    {
                        this.M3UParseCompleted?.Invoke(this, message.ToString());
                    }
                }
            }
            catch (WebSocketException e)
            {
                this.connected.TrySetException(e);
            }
        }
    }
}
