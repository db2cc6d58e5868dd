/*
 * Stores the connection id, settable only inside the class, and declares the parse-completed
 * event.
 */
using System;

namespace MyTV.RealtimeService
{
    [Obsolete]
    public partial class RealtimeService : Contracts.IRealtimeService
    {
        public string ConnectionId { get; private set; }
        public event EventHandler<string> M3UParseCompleted;
    }
}
