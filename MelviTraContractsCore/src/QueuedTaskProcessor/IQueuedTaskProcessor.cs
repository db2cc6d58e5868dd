using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.JobManager;
using MelviTra.ServiceModel.Core;

namespace MelviTra.Contracts.Core.QueuedTaskProcessor
{
    /// <summary>
    /// Runs queued work one piece at a time in the app's process.
    /// </summary>
    public interface IQueuedTaskProcessor
    {
        void Enqueue(QueueJob queueJob, CancellationToken token = default);

        /// <summary>
        /// Queues a job to run from its earliest begin date. With ignoreIfQueued, a job whose
        /// identifier is already queued or running is not queued again.
        /// </summary>
        Task EnqueueAsync(IJob job, bool ignoreIfQueued, CancellationToken token = default);

        /// <summary>
        /// Drops the jobs still waiting in the queue; a running one finishes.
        /// </summary>
        Task ClearPendingTasksAsync(CancellationToken token = default);
    }
}
