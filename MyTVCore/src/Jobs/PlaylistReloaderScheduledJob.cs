/*
 * Spreads the reloading of due playlists over time through the queued task processor. It reads all
 * playlists and keeps those that PlaylistReloaderInProcessJob.IsDue accepts. It then clears the
 * tasks still pending in the queue and enqueues one reload job per due playlist, with staggered
 * start times. Finally it enqueues this same instance again, so the cycle repeats.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.QueuedTaskProcessor;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;

namespace MyTV.Core.Jobs
{
    /// <summary>
    /// Scheduled job that queues one in-process reload for each playlist due for reloading and then
    /// queues itself again.
    /// </summary>
    public class PlaylistReloaderScheduledJob : BaseJob, IPlaylistReloaderScheduledJob
    {
        public override string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; } = typeof(IPlaylistReloaderScheduledJob).FullName;
        public override JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; } = JobType.Scheduled;

        public override int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; } = 30;

        /// <summary>
        /// Evaluated once when the instance is created, as one minute after that moment.
        /// </summary>
        public override DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; } = DateTime.UtcNow.AddMinutes(1);

        public override bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; } = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task<bool> RunAsync(CancellationToken token = default)
        {
            IQueuedTaskProcessor jobManager = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<IQueuedTaskProcessor>();
            IPlaylistQuery playlistQuery = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<IPlaylistQuery>();
            var data = (await playlistQuery.GetAllAsync(token)).Where(PlaylistReloaderInProcessJob.IsDue);
            // The due list is fully built here, before the queue is cleared, so the clear below
            // cannot affect which playlists are picked.
            var duePlaylists = data.ToList();

            //remove all pending tasks from Queue
            await jobManager.ClearPendingTasksAsync(token);

            // The delay is raised before each use, so start times step by ten seconds beginning at
            // twenty. Three due playlists start 20, 30 and 40 seconds from when they are enqueued.
            int delay = 10;
            foreach (var playlist in duePlaylists)
            {
                delay += 10;
                await jobManager.EnqueueAsync(new PlaylistReloaderInProcessJob(playlist)
                {
                    EarliestBeginDate = DateTime.UtcNow.AddSeconds(delay)
                }, true);
            }
            //re-enqueue this
            await jobManager.EnqueueAsync(this, true);

            // With no due playlists, the loop is skipped and only this job is enqueued again.
            return true;
        }
    }
}
