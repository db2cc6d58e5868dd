using System;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core.Enums;

namespace MelviTra.Contracts.Core.JobManager
{
    /// <summary>
    /// A unit of work the job manager runs: at start (Direct), on a schedule (Scheduled) or
    /// again and again in the app's process (ReccuringInProcess).
    /// </summary>
    public interface IJob
    {
        string Identifier { get; }
        int ExecutionOrder { get; }
        JobType JobType { get; }
        DateTime? EarliestBeginDate { get; }
        bool Enabled { get; }

        /// <summary>
        /// Does the job's work; true when it completed.
        /// </summary>
        Task<bool> RunAsync(CancellationToken cancelToken = default);
    }
}
