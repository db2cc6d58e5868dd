/*
 * A direct job that schedules downloads left unfinished by an earlier session again. It reads
 * every download item from the background download manager. It keeps those whose state has one of
 * five statuses that mark a download as in progress, waiting or unknown. For each kept item it
 * logs a dump of the item, then asks the schedule manager to download it again, passing the item's
 * Guid, URL and file name with the current UTC time. Items are scheduled one at a time, so a
 * failure while scheduling one stops the rest.
 */
using MelviTra.ServiceModel.Core.Enums;
using Microsoft.Extensions.Logging;
using MyTV.Core.AutoMappings;
using MyTV.Core.Contracts;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace MyTV.Core.Jobs
{
    /// <summary>
    /// This job runs after system startup and only needs to run once.
    /// </summary>
    public class RestoreBackgroundDownloadsJob : BaseJob, IRestoreBackgroundDownloadsJob
    {
        public override string Identifier { [MethodImpl(MethodImplOptions.NoInlining)] get; } = typeof(IRestoreBackgroundDownloadsJob).FullName;
        public override JobType JobType { [MethodImpl(MethodImplOptions.NoInlining)] get; } = JobType.Direct;

        public override int ExecutionOrder { [MethodImpl(MethodImplOptions.NoInlining)] get; } = 50;

        public override DateTime? EarliestBeginDate { [MethodImpl(MethodImplOptions.NoInlining)] get; } = null;

        public override bool Enabled { [MethodImpl(MethodImplOptions.NoInlining)] get; } = true;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task<bool> RunAsync(CancellationToken token = default(CancellationToken))
        {
            MelviTra.Contracts.Core.RestService.IBackgroundDownloadManager downloadManager = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<MelviTra.Contracts.Core.RestService.IBackgroundDownloadManager>();
            MelviTra.Contracts.Core.RestService.IScheduleBackgroundDownloadManager scheduleBackgroundDownloadManager = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<MelviTra.Contracts.Core.RestService.IScheduleBackgroundDownloadManager>();
            ILogger<RestoreBackgroundDownloadsJob> logger = MelviTra.ServiceModel.Core.Globals.Resolver.Resolve<ILogger<RestoreBackgroundDownloadsJob>>();

            var downloadsFromDb = (await downloadManager.FindAllDownloadItemsAsync(token).ConfigureAwait(false));

            // Items with any status outside this list are left alone. Adding a status here makes
            // items in that status eligible for rescheduling.
            var validStatuses = new[]
            {
                DownloadStatus.Downloading,
                DownloadStatus.Preparing,
                DownloadStatus.Queued,
                DownloadStatus.Unknown,
                DownloadStatus.WaitingToRetry
            };

            // This is a deferred query, evaluated as the loop below walks it.
            var downloadsValid =
                downloadsFromDb.Where(downloadItem => validStatuses.Contains(downloadItem.State.Status));
            
            foreach (var downloadItem in downloadsValid)
            {
                logger.LogInformation($"Restoring non Finished Downloads from last session -> ScheduleDownload \r\n{downloadItem.ToMelviTraModel().Dump(true)}");
                // Guid.Value throws InvalidOperationException for an item whose Guid is null, and
                // that ends the run before the remaining items are scheduled.
                await scheduleBackgroundDownloadManager.ScheduleDownloadAsync(downloadItem.Guid.Value, downloadItem.State.Url, downloadItem.State.FileName, DateTime.UtcNow).ConfigureAwait(false);
            }


            return true;
        }
    }
}
