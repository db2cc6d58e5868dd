using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using MyTV.RealtimeService.Contracts;

namespace MyTV.RealtimeService
{
    /// <summary>
    /// Holds the app's realtime service, through which the backend tells when a playlist it
    /// parses is ready.
    /// </summary>
    public class RealtimeServiceWrapper
    {
        private readonly IRealtimeService realtimeService;
        private readonly ILogger<RealtimeServiceWrapper> logger;

        public RealtimeServiceWrapper(IRealtimeService realtimeService, ILogger<RealtimeServiceWrapper> logger)
        {
            this.realtimeService = realtimeService;
            this.logger = logger;
        }

        public IRealtimeService RealtimeService => this.realtimeService;

        /// <summary>
        /// Connects, and waits on the caller's thread until the backend has named the connection,
        /// for at most the given time. A backend that can't be reached ends the wait at once.
        /// </summary>
        public bool WaitOnPlaylistCommunicator(TimeSpan timeout)
        {
            using var cancellation = new CancellationTokenSource(timeout);
            try
            {
                var connectionId = this.realtimeService.RetrieveConnectionId(cancellation.Token).GetAwaiter().GetResult();
                this.logger.LogInformation("Realtime connection {ConnectionId}", connectionId);
                return true;
            }
            catch (Exception e)
            {
                this.logger.LogWarning(e, "No realtime connection");
                return false;
            }
        }
    }
}
