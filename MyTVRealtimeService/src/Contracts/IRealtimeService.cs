/*
 * Declares a realtime connection that can be started and stopped, exposes its connection id, and
 * raises a string-carrying event when M3U parsing completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.RealtimeService.Contracts
{
    [Obsolete]
    public interface IRealtimeService
    {
        event EventHandler<string> M3UParseCompleted;

        string ConnectionId { get; }
        Task StartAsync(CancellationToken token = default);
        Task StopAsync(CancellationToken token = default);
        /// <summary>
        /// Returns the id through an awaitable, cancellable call.
        /// </summary>
        Task<string> RetrieveConnectionId(CancellationToken token = default);
    }
}
