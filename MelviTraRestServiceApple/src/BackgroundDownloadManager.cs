namespace MelviTra.RestService.Apple
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using MelviTra.Contracts.Apple;
    using MelviTra.Contracts.Core.FileSystem;
    using MelviTra.Contracts.Core.NotificationService;
    using MelviTra.Contracts.Core.RestService;
    using MelviTra.ServiceModel.Core;
    using MelviTra.ServiceModel.Core.Enums;
    using MelviTra.ServiceModel.Core.Exceptions;
    using Foundation;
    using Microsoft.Extensions.Logging;
    using MvvmCross.Localization;

    /// <summary>
    /// Background Download Manager
    /// </summary>
    /// <seealso cref="Foundation.NSUrlSession" />
    public partial class BackgroundDownloadManager : NSUrlSessionDownloadDelegate, IBackgroundDownloadManager
    {
        private readonly IDownloadServiceSession downloadServiceSession;
        private readonly IFileSystem fileSystem;
        private readonly ILogger<BackgroundDownloadManager> logger;
        private readonly INotificationService notificationService;
        private readonly IBackgroundDownloadManagerHelper helper;
        private readonly IMvxTextProvider resourceLoader;
        /// <summary>
        /// Keyed by download URL string. Callbacks look entries up by the task's
        /// OriginalRequest.Url.AbsoluteString, so a stored URL must match that exact form or the
        /// callback returns without doing anything.
        /// </summary>
        private readonly ConcurrentDictionary<string, DownloadEntry> downloadEntries;

        private NSUrlSession urlSession;
        private Action backgroundSessionCompletionHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundDownloadManager" /> class.
        /// </summary>
        public BackgroundDownloadManager(IDownloadServiceSession downloadServiceSession, IFileSystem fileSystem, ILogger<BackgroundDownloadManager> logger, INotificationService notificationService, IBackgroundDownloadManagerHelper helper, IMvxTextProvider resourceLoader)
        {
            this.downloadEntries = new ConcurrentDictionary<string, DownloadEntry>();
            this.downloadServiceSession = downloadServiceSession ?? throw new ArgumentNullException(nameof(downloadServiceSession));
            this.fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            this.logger = logger;
            this.notificationService = notificationService;
            this.helper = helper;
            this.resourceLoader = resourceLoader;
        }

        /// <summary>
        /// Sets the background session completion handler.
        /// </summary>
        /// <value>
        /// The background session completion handler.
        /// </value>
        public Action BackgroundSessionCompletionHandler
        {
            // Setting the handler is what creates the session, with this object as delegate and
            // callbacks delivered on the session's operation queue. No callback reaches this class
            // before the first set, and each later set builds a new session.
            set
            {
                this.backgroundSessionCompletionHandler = value;
                var configuration = this.downloadServiceSession.UrlSessionConfiguration;
                this.urlSession = NSUrlSession.FromConfiguration(configuration, this, this.downloadServiceSession.OperationQueue);
            }
        }

        /// <summary>
        /// This methid is used to restore all download tasks in case the application crashes or the user closes the application.
        /// You must call it during app startup staring the Background download manager
        /// </summary>
        public void Restore(IEnumerable<(Guid? id, string DownloadLocation, string DownloadUrl, DownloadStatus status)> items)
        {
            // A null sequence is treated as empty.
            foreach (var (id, DownloadLocation, DownloadUrl, status) in items ?? Enumerable.Empty<(Guid? id, string DownloadLocation, string DownloadUrl, DownloadStatus status)>())
            {
                var downloadEntry = new DownloadEntry(id, DownloadLocation, DownloadUrl);
                // TryAdd keeps the first entry for a URL, so a duplicate is not tracked, yet a
                // task is still created for it below. A null URL makes TryAdd throw.
                this.downloadEntries.TryAdd(DownloadUrl, downloadEntry);
                downloadEntry.Status = status;
                // Attached after the restored status is assigned, so that assignment is not seen
                // here. Later changes to Downloaded or Failed start extraction.
                downloadEntry.StatusChanged += async (sender, status) =>
                {
                    if ((status == DownloadStatus.Downloaded || status == DownloadStatus.Failed) && sender is DownloadEntry)
                    {
                        DownloadEntry downloadEntry = sender as DownloadEntry;
                        await this.helper.MarkAsDownloadedAndExtractAsync(downloadEntry.DownloadingItem);
                        downloadEntry = null;
                    }
                };

                this.CreateDownloadTask(downloadEntry);
            }
        }

        /// <summary>
        /// Only items stored as Downloading are affected, and null or empty URLs are ignored. Being
        /// async void, callers cannot await it or catch its exceptions.
        /// </summary>
        public async void CancelDownload(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            var downloadItem = await this.helper.GetDownloadItem(url);
            if (downloadItem != null && downloadItem.Status == DownloadStatus.Downloading)
            {
                await this.helper.MarkAsDeletedAsync(downloadItem, false);
                await this.notificationService.ShowNotificationAsync(this.resourceLoader.GetText(Contracts.Core.Notification.DownloadingCanceled));
            }
        }

        /// <summary>
        /// Listens for events indicating download progress, and updates sqlite database of the downloading item status.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="downloadTask">The download task.</param>
        /// <param name="bytesWritten">Size of the bytes written.</param>
        /// <param name="totalBytesWritten">The total bytes written.</param>
        /// <param name="totalBytesExpectedToWrite">The total bytes expected to write.</param>
        public override void DidWriteData(NSUrlSession session, NSUrlSessionDownloadTask downloadTask, long bytesWritten, long totalBytesWritten, long totalBytesExpectedToWrite)
        {
            // Callbacks for URLs never registered through Restore are ignored.
            if (!this.downloadEntries.TryGetValue(downloadTask.OriginalRequest.Url.AbsoluteString, out DownloadEntry downloadEntry))
            {
                return;
            }

            if (downloadEntry.DownloadProgressHandler != null)
            {
                // This is a fraction, not a percentage: 25 of 100 bytes gives 0.25. Double
                // division does not throw on a zero total.
                double progressFraction = (double)totalBytesWritten / totalBytesExpectedToWrite;
                downloadEntry.DownloadProgressHandler.HandleDownloadProgress(progressFraction, bytesWritten, totalBytesExpectedToWrite, downloadEntry.DownloadRetry, downloadEntry.Status.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Listens for a change in the status of a dowload task (e.g no internet connection).
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="task">The status change task.</param>
        public override void TaskIsWaitingForConnectivity(NSUrlSession session, NSUrlSessionTask task)
        {
            this.logger.LogInformation(DateTime.Now + " : Background Task Restricted");
            if (!this.downloadEntries.TryGetValue(task.OriginalRequest.Url.AbsoluteString, out DownloadEntry downloadEntry))
            {
                return;
            }

            // While waiting, progress is reported as zero bytes with the Restricted status.
            downloadEntry.Status = DownloadStatus.Restricted;
            if (downloadEntry.DownloadProgressHandler != null)
            {
                downloadEntry.DownloadProgressHandler.HandleDownloadProgress(0.0, 0, downloadEntry.TotalExpectedBytes, downloadEntry.DownloadRetry, downloadEntry.Status.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Listens for an error result after a session task is completed (e.g no internet connection).
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="task">The completed task.</param>
        /// <param name="error">The error result.</param>
        public override async void DidCompleteWithError(NSUrlSession session, NSUrlSessionTask task, NSError error)
        {
            if (!this.downloadEntries.TryGetValue(task.OriginalRequest.Url.AbsoluteString, out DownloadEntry downloadEntry))
            {
                return;
            }

            // The status is set to Failed only when error is not null, so a successful completion
            // keeps the status set while finishing the download.
            if (error != null)
            {
                downloadEntry.Status = DownloadStatus.Failed;
            }
            if (downloadEntry.DownloadProgressHandler != null)
            {
                downloadEntry.DownloadProgressHandler.HandleDownloadProgress(0.0, 0, downloadEntry.TotalExpectedBytes, downloadEntry.DownloadRetry, downloadEntry.Status.GetValueOrDefault());
            }

            // Removed before the awaits, so any later callback for this URL finds no entry and
            // returns.
            this.downloadEntries.Remove(downloadEntry.DownloadUrl, out _);
            var downloadItem = await this.helper.GetDownloadItem(downloadEntry.DownloadUrl);
            if (error != null)
            {
                this.logger.LogInformation("DownloadError: " + error.ToString());
                // Cancelled and Deleted items are not extracted. Cancelled ones go through
                // CancelDownloadAsync, while Deleted or missing items are left as they are.
                if (downloadItem != null && downloadItem.Status != DownloadStatus.Cancelled && downloadItem.Status != DownloadStatus.Deleted)
                {
                    await this.helper.MarkAsDownloadedAndExtractAsync(downloadItem);
                }
                else if (downloadItem != null && downloadItem.Status == DownloadStatus.Cancelled)
                {
                    await this.helper.CancelDownloadAsync(downloadItem);
                }

                // An error never falls through to the success path below.
                return;
            }
            else
            {
                this.logger.LogInformation("DownloadSuccess: " + task.DebugDescription);
            }

            if (downloadItem != null && downloadEntry.Status != DownloadStatus.Downloaded && downloadEntry.Status != DownloadStatus.Cancelled)
            {
                await this.helper.MarkAsDownloadedAndExtractAsync(downloadItem);
            }
        }

        /// <summary>
        /// Listens for a session invalidation.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="error">The session error.</param>
        public override void DidBecomeInvalid(NSUrlSession session, NSError error)
        {
            this.logger.LogInformation("DateTime : " + DateTime.Now + "Did Become Invalid");
        }

        /// <summary>
        /// Listens for when a dowload task completes.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="downloadTask">The completed download task.</param>
        /// <param name="location">The location of the completed download task.</param>
        public override async void DidFinishDownloading(NSUrlSession session, NSUrlSessionDownloadTask downloadTask, NSUrl location)
        {
            if (!this.downloadEntries.TryGetValue(downloadTask.OriginalRequest.Url.AbsoluteString, out DownloadEntry downloadEntry))
            {
                return;
            }

            // The system removes the file at location once this method returns, so it is moved first.
            var downloadedPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + System.IO.Path.GetExtension(location.Path));
            System.IO.File.Move(location.Path, downloadedPath);

            var downloadingItem = await this.helper.GetDownloadItem(Convert.ToInt32(downloadEntry.DownloadingItemId));
            DownloadResult result = DownloadResult.Ok;
            try
            {
                this.logger.LogInformation("Download of file succeed " + downloadEntry.DownloadUrl);
                result = await this.helper.HandleDownloadResponse(downloadingItem, downloadedPath);

                // Ensures that we can cancel a download before it finishes downloaded locally
                if (downloadEntry.Status != DownloadStatus.Cancelled)
                {
                    // Only a non-cancelled entry moves to Downloaded. A cancelled one keeps its
                    // status, so Downloaded is never raised for it.
                    downloadEntry.Status = DownloadStatus.Downloaded;
                }
                else
                {
                    this.helper.MarkAsDeletedAsync(downloadingItem, false);
                    await this.notificationService.ShowNotificationAsync(this.resourceLoader.GetText(Contracts.Core.Notification.DownloadingCanceled));
                }
            }
            finally
            {
                // Runs whether or not response handling throws, so the progress handler always
                // hears about completion.
                if (downloadEntry.DownloadProgressHandler != null)
                {
                    downloadEntry.DownloadProgressHandler.HandleDownloadCompleted(downloadingItem, result);
                }
            }
        }

        /// <summary>
        /// Background session did finish events method.
        /// </summary>
        /// <param name="session">The session.</param>
        public override void DidFinishEventsForBackgroundSession(NSUrlSession session)
        {
            this.logger.LogInformation("DateTime : " + DateTime.Now + "BackgroundTransferCompletionHandler called");
            // The system handler is called at most once per set. Clearing it makes a repeated
            // callback do nothing.
            this.backgroundSessionCompletionHandler?.Invoke();
            this.backgroundSessionCompletionHandler = null;
        }
    }
}
