using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.JobManager;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.Jobs
{
    /// <summary>
    /// In-process job that reloads one playlist, queued by PlaylistReloaderScheduledJob from its
    /// earliest begin date on.
    /// </summary>
    public class PlaylistReloaderInProcessJob : IJob
    {
        private readonly Playlist playlist;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlaylistReloaderInProcessJob(Playlist playlist)
        {
            this.playlist = playlist;
        }

        /// <summary>
        /// One a playlist, so a playlist is queued once.
        /// </summary>
        public string Identifier => $"{typeof(PlaylistReloaderInProcessJob).FullName}/{this.playlist.Id}";

        public int ExecutionOrder { get; } = 0;

        public JobType JobType { get; } = JobType.ReccuringInProcess;

        public DateTime? EarliestBeginDate { get; set; }

        public bool Enabled { get; } = true;

        /// <summary>
        /// A playlist is due when it has an update frequency and was last retrieved a day, a week
        /// or a month ago, or never.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDue(Playlist playlist)
        {
            if (!playlist.UpdateFrequency.HasValue)
                return false;

            var lastRetrieveDate = playlist.LastRetrieveDate ?? DateTime.MinValue;
            var nextRetrieveDate = playlist.UpdateFrequency.Value switch
            {
                UpdateFrequency.Weekly => lastRetrieveDate.AddDays(7),
                UpdateFrequency.Monthly => lastRetrieveDate.AddMonths(1),
                _ => lastRetrieveDate.AddDays(1)
            };
            return nextRetrieveDate <= DateTime.UtcNow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> RunAsync(CancellationToken cancelToken = default)
        {
            IPlaylistRetriever playlistRetriever = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<IPlaylistRetriever>();
            await playlistRetriever.ReloadAsync(this.playlist, false, cancelToken);
            return true;
        }
    }
}
