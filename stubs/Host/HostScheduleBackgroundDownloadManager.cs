// Stand-in for MelviTraRestServiceApple's ScheduleBackgroundDownloadManager (the phone's background session for
// downloads that start at a given time, over NSUrlSession): at the start time it downloads the
// URL to the file over HttpClient (MelviTraRestServiceCore's DownloadService) and keeps the item's status.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core.Enums;
using Microsoft.Extensions.Logging;
using MyTV.DataModel.Contracts;

namespace MyTV.Host
{
    /// <summary>
    /// Each scheduled download is put on the thread pool at once, and the returned task completes
    /// straight away. The download waits until the start time, so a start ten minutes ahead waits
    /// ten minutes and one in the past starts at once. The stored item is set to Downloading, then
    /// to Downloaded or Error.
    /// </summary>
    public class HostScheduleBackgroundDownloadManager : IScheduleBackgroundDownloadManager
    {
        private readonly IDownloadService downloadService;
        private readonly IDownloadItemQuery downloadItemQuery;
        private readonly IDownloadItemCommand downloadItemCommand;
        private readonly ILogger<HostScheduleBackgroundDownloadManager> logger;

        public HostScheduleBackgroundDownloadManager(IDownloadService downloadService, IDownloadItemQuery downloadItemQuery, IDownloadItemCommand downloadItemCommand, ILogger<HostScheduleBackgroundDownloadManager> logger)
        {
            this.downloadService = downloadService;
            this.downloadItemQuery = downloadItemQuery;
            this.downloadItemCommand = downloadItemCommand;
            this.logger = logger;
        }

        /// <summary>
        /// The downloads scheduled in this session, by item id.
        /// </summary>
        public ConcurrentDictionary<Guid, Task> Downloads { get; } = new ConcurrentDictionary<Guid, Task>();

        public Task ScheduleDownloadAsync(Guid id, string url, string fileName, DateTime startTime)
        {
            this.Downloads[id] = Task.Run(() => this.DownloadAsync(id, url, fileName, startTime));
            return Task.CompletedTask;
        }

        private async Task DownloadAsync(Guid id, string url, string fileName, DateTime startTime)
        {
            var wait = startTime - DateTime.UtcNow;
            if (wait > TimeSpan.Zero)
            {
                await Task.Delay(wait).ConfigureAwait(false);
            }

            var status = DownloadStatus.Downloaded;
            try
            {
                await this.SetStatusAsync(id, DownloadStatus.Downloading).ConfigureAwait(false);
                await this.downloadService.DownloadFileAsync(url, destinationFilePath: fileName).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, $"Download of {url} failed");
                status = DownloadStatus.Error;
            }

            await this.SetStatusAsync(id, status).ConfigureAwait(false);
        }

        private async Task SetStatusAsync(Guid id, DownloadStatus status)
        {
            var item = await this.downloadItemQuery.GetSingleAsync(id).ConfigureAwait(false);
            if (item != null)
            {
                item.DownloadStatus = status;
                await this.downloadItemCommand.SaveAsync(item).ConfigureAwait(false);
            }
        }
    }
}
