using MelviTra.Contracts.Core.JobManager;
using MelviTra.Contracts.Core.QueuedTaskProcessor;
using MelviTra.ServiceModel.Core;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace MelviTra.QueuedTaskProcessor.Core
{
    public class QueuedTaskProcessor : IQueuedTaskProcessor, IDisposable
    {
        private readonly ConcurrentQueue<QueueJob> queue = new ConcurrentQueue<QueueJob>();
        /// <summary>
        /// The identifiers of the jobs queued or running.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> jobIdentifiers = new ConcurrentDictionary<string, bool>();
        /// <summary>
        /// Cancelled when the pending jobs are cleared, which ends the wait of a job for its
        /// earliest begin date.
        /// </summary>
        private CancellationTokenSource pending = new CancellationTokenSource();
        private readonly ILogger<QueuedTaskProcessor> logger;
        private bool stopped;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QueuedTaskProcessor(ILogger<QueuedTaskProcessor> logger)
        {
            this.logger = logger;
            // The loop starts as soon as the instance is built and is not awaited, so it runs
            // until Dispose sets stopped.
            this.Loop().Ignore();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task Loop()
        {
            while (!this.stopped)
            {
                if (this.queue.IsEmpty)
                {
                    // Polling while idle means a job added to an empty queue may wait up to 500 ms
                    // to start.
                    await Task.Delay(500).ConfigureAwait(false);
                    continue;
                }

                if (!this.queue.TryDequeue(out var queueJob))
                {
                    continue;
                }

                var stopwatch = Stopwatch.StartNew();
                try
                {
                    await queueJob.Work(queueJob.CancellationToken).ConfigureAwait(false);
                    // An exception from OnCompleted is caught below too, so OnFail can run for a
                    // job whose Work succeeded.
                    queueJob.OnCompleted?.Invoke(queueJob.CompletionData);
                }
                catch (Exception e)
                {
                    queueJob.OnFail?.Invoke(e);
                    this.logger.LogError($"{e.Message} | {e.StackTrace}");
                }
                finally
                {
                    // Run time is logged for failed jobs as well.
                    this.logger.LogInformation($"Completed job in {stopwatch.ElapsedMilliseconds} ms");
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Enqueue(QueueJob queueJob, CancellationToken token = default)
        {
            queueJob.CancellationToken = token;
            this.queue.Enqueue(queueJob);
        }

        /// <summary>
        /// The job waits in its turn until its earliest begin date, then runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task EnqueueAsync(IJob job, bool ignoreIfQueued, CancellationToken token = default)
        {
            if (!this.jobIdentifiers.TryAdd(job.Identifier, true) && ignoreIfQueued)
            {
                return Task.CompletedTask;
            }

            this.Enqueue(new QueueJob
            {
                Name = job.Identifier,
                Work = async t =>
                {
                    try
                    {
                        var wait = (job.EarliestBeginDate ?? DateTime.UtcNow) - DateTime.UtcNow;
                        if (wait > TimeSpan.Zero)
                        {
                            using (var waiting = CancellationTokenSource.CreateLinkedTokenSource(t, this.pending.Token))
                            {
                                await Task.Delay(wait, waiting.Token).ConfigureAwait(false);
                            }
                        }

                        await job.RunAsync(t).ConfigureAwait(false);
                    }
                    finally
                    {
                        this.jobIdentifiers.TryRemove(job.Identifier, out _);
                    }
                }
            }, token);
            return Task.CompletedTask;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task ClearPendingTasksAsync(CancellationToken token = default)
        {
            Interlocked.Exchange(ref this.pending, new CancellationTokenSource()).Cancel();
            while (this.queue.TryDequeue(out var queueJob))
            {
                if (queueJob.Name != null)
                {
                    this.jobIdentifiers.TryRemove(queueJob.Name, out _);
                }
            }

            return Task.CompletedTask;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // A job already running still finishes; the loop exits at its next check.
            this.queue.Clear();
            this.stopped = true;
        }
    }
}
