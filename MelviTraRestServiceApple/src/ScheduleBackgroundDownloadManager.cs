/*
 * Drives scheduled downloads over an NSUrlSession data session, writing each received chunk
 * straight to a per-item .mp4 file and reporting progress through the entry's progress handler.
 * Restore registers entries under their download URL, and every session callback finds its entry
 * through the task's original request URL, ignoring tasks that have no entry. The
 * BackgroundSessionCompletionHandler setter has to run first, because it is what creates the
 * session with this object as delegate. DidReceiveData keeps a running byte count per task in
 * receivedBytes, and DidCompleteWithError drops both the entry and that count before updating the
 * stored item through the helper.
 */
namespace MelviTra.RestService.Apple
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using MelviTra.Contracts.Apple;
    using MelviTra.Contracts.Core.FileSystem;
    using MelviTra.Contracts.Core.NotificationService;
    using MelviTra.Contracts.Core.RestService;
    using MelviTra.NotificationService.Apple;
    using MelviTra.RestService.Core;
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
    public class ScheduleBackgroundDownloadManager : NSUrlSessionDataDelegate, IScheduleBackgroundDownloadManager
    {
        /// <summary>
        /// Supplies the configuration and operation queue used when the session is built in the
        /// BackgroundSessionCompletionHandler setter.
        /// </summary>
        private readonly IScheduleDownloadServiceSession downloadServiceSession;
        private readonly IFileSystem fileSystem;
        private readonly ILogger<ScheduleBackgroundDownloadManager> logger;
        private readonly INotificationService notificationService;
        private readonly IMvxTextProvider resourceLoader;
        /// <summary>
        /// Looks up stored download items and records their status changes, progress values and
        /// destination paths.
        /// </summary>
        private readonly IBackgroundDownloadManagerHelper helper;
        /// <summary>
        /// Active entries keyed by the URL string; callbacks match them against
        /// task.OriginalRequest.Url.AbsoluteString, so a URL stored in any other form is never
        /// found.
        /// </summary>
        private readonly ConcurrentDictionary<string, ScheduleDownloadEntry> downloadEntries;
        /// <summary>
        /// Running total of bytes written per session task identifier; whether a task has an entry
        /// here tells DidReceiveData to append rather than create the file.
        /// </summary>
        private readonly ConcurrentDictionary<nuint, long> receivedBytes = new ConcurrentDictionary<nuint, long>();

        private NSUrlSession urlSession;
        private Action backgroundSessionCompletionHandler;
        /// <summary>
        /// Only the session and the file system are checked for null; the other dependencies are
        /// stored as given.
        /// </summary>
        public ScheduleBackgroundDownloadManager(IScheduleDownloadServiceSession downloadServiceSession, IFileSystem fileSystem, ILogger<ScheduleBackgroundDownloadManager> logger, INotificationService notificationService, IMvxTextProvider resourceLoader, IBackgroundDownloadManagerHelper helper)
        {
            this.downloadEntries = new ConcurrentDictionary<string, ScheduleDownloadEntry>();
            this.downloadServiceSession = downloadServiceSession ?? throw new ArgumentNullException(nameof(downloadServiceSession));
            this.fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            this.logger = logger;
            this.notificationService = notificationService;
            this.resourceLoader = resourceLoader;
            this.helper = helper;
        }

        /// <summary>
        /// Write-only: each assignment stores the handler and builds a new NSUrlSession with this
        /// instance as delegate, so callbacks arrive only after it has been set.
        /// </summary>
        public Action BackgroundSessionCompletionHandler
        {
            set
            {
                this.backgroundSessionCompletionHandler = value;
                var configuration = this.downloadServiceSession.UrlSessionConfiguration;
                this.urlSession = NSUrlSession.FromConfiguration(configuration, this, this.downloadServiceSession.OperationQueue);
            }
        }


        /// <summary>
        /// Re-registers persisted items as one ScheduleDownloadEntry per URL without starting any
        /// task; a null sequence is treated as empty.
        /// </summary>
        public void Restore(IEnumerable<(Guid? id, string DownloadLocation, string DownloadUrl, DownloadStatus status, DateTime? DownloadStartTime, DateTime? DownloadEndTime)> items)
        {
            foreach (var (id, DownloadLocation, DownloadUrl, status, DownloadStartTime, DownloadEndTime) in items ?? Enumerable.Empty<(Guid? id, string DownloadLocation, string DownloadUrl, DownloadStatus status, DateTime? DownloadStartTime, DateTime? DownloadEndTime)>())
            {
                var downloadEntry = new ScheduleDownloadEntry(id, DownloadLocation, DownloadUrl, DownloadStartTime, DownloadEndTime);
                // Declared inside the loop, so each handler captures its own flag and reacts only
                // while this item's stored status is being assigned below.
                var restoring = true;
                // Subscribed before the status is assigned, so an item restored as Downloaded or
                // Failed reaches MarkAsDownloadedAndExtractAsync if assigning Status raises
                // StatusChanged.
                downloadEntry.StatusChanged += async (sender, status) =>
                {
                    if (restoring && (status == DownloadStatus.Downloaded || status == DownloadStatus.Failed) && sender is ScheduleDownloadEntry)
                    {
                        ScheduleDownloadEntry downloadEntry = sender as ScheduleDownloadEntry;
                        await this.helper.MarkAsDownloadedAndExtractAsync(downloadEntry.DownloadingItem);
                        downloadEntry = null;
                    }
                };

                // On a duplicate URL, TryAdd keeps the first entry; the later one still gets its
                // status assigned but is not tracked.
                this.downloadEntries.TryAdd(DownloadUrl, downloadEntry);
                downloadEntry.Status = status;
                // From here on, status changes such as the Downloaded or Failed set in
                // DidCompleteWithError no longer trigger the extraction handler.
                restoring = false;
            }
        }

        /// <summary>
        /// Restores download entries that have no schedule times.
        /// </summary>
        public void Restore(IEnumerable<(Guid? id, string DownloadLocation, string DownloadUrl, DownloadStatus status)> items)
        {
            // Widens each tuple with null start and end times; a null sequence stays null, and the
            // overload above treats it as empty.
            this.Restore(items?.Select(item => (item.id, item.DownloadLocation, item.DownloadUrl, item.status, default(DateTime?), default(DateTime?))));
        }

        /// <summary>
        /// Acts only when the stored item is still Downloading: it is marked deleted and a
        /// localized cancellation notice is shown. Empty URLs and unknown items are ignored.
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
        /// Listens for a session invalidation.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="error">The session error.</param>
        public override void DidBecomeInvalid(NSUrlSession session, NSError error)
        {
            // Only logs; entries and byte counts are left untouched.
            this.logger.LogInformation("DateTime : " + DateTime.Now + "Did Become Invalid");
        }

         /// <summary>
        /// Background session did finish events method.
        /// </summary>
        /// <param name="session">The session.</param>
        public override void DidFinishEventsForBackgroundSession(NSUrlSession session)
        {
            this.logger.LogInformation("DateTime : " + DateTime.Now + "BackgroundTransferCompletionHandler called");
            // Runs at most once per assignment, because the handler is cleared right after.
            this.backgroundSessionCompletionHandler?.Invoke();
            this.backgroundSessionCompletionHandler = null;
        }

        /// <summary>
        /// Listens for a change in the status of a dowload task (e.g no internet connection).
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="task">The status change task.</param>
        public override void TaskIsWaitingForConnectivity(NSUrlSession session, NSUrlSessionTask task)
        {
            this.logger.LogInformation(DateTime.Now + " : Background Task Restricted");
            if (!this.downloadEntries.TryGetValue(task.OriginalRequest.Url.AbsoluteString, out ScheduleDownloadEntry downloadEntry))
            {
                return;
            }

            // The entry stays registered, so data arriving later for the same URL still finds it.
            downloadEntry.Status = DownloadStatus.Restricted;
            if (downloadEntry.DownloadProgressHandler != null)
            {
                // Reports zero progress and zero bytes with the entry's expected total, so
                // listeners see the waiting state.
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
            // The removal below makes any repeat completion for the same URL return here.
            if (!this.downloadEntries.TryGetValue(task.OriginalRequest.Url.AbsoluteString, out ScheduleDownloadEntry scheduleDownloadEntry))
            {
                return;
            }

            // Failed is set only when error is not null; a success sets Downloaded.
            scheduleDownloadEntry.Status = error == null ? DownloadStatus.Downloaded : DownloadStatus.Failed;
            if (scheduleDownloadEntry.DownloadProgressHandler != null)
            {
                scheduleDownloadEntry.DownloadProgressHandler.HandleDownloadProgress(0.0, 0, scheduleDownloadEntry.TotalExpectedBytes, scheduleDownloadEntry.DownloadRetry, scheduleDownloadEntry.Status.GetValueOrDefault());
            }

            // After this, the URL has no entry and its task has no byte count, so further
            // callbacks for it are ignored until Restore registers it again.
            this.downloadEntries.Remove(scheduleDownloadEntry.DownloadUrl, out _);
            this.receivedBytes.TryRemove(task.TaskIdentifier, out _);
            // The stored item's own status, not the entry's, decides the error branch below.
            var downloadItem = await this.helper.GetDownloadItem(scheduleDownloadEntry.DownloadUrl);

            if (error != null)
            {
                this.logger.LogInformation("DownloadError: " + error.ToString());
                // On error, an item that is neither Cancelled nor Deleted still goes through
                // MarkAsDownloadedAndExtractAsync. A Cancelled item goes to CancelDownloadAsync,
                // and a Deleted or missing item gets nothing.
                if (downloadItem != null && downloadItem.Status != DownloadStatus.Cancelled && downloadItem.Status != DownloadStatus.Deleted)
                {
                    await this.helper.MarkAsDownloadedAndExtractAsync(downloadItem);
                }
                else if (downloadItem != null && downloadItem.Status == DownloadStatus.Cancelled)
                {
                    await this.helper.CancelDownloadAsync(downloadItem);
                }

                return;
            }
            else
            {
                this.logger.LogInformation("DownloadSuccess: " + task.DebugDescription);
            }

            // On success, any stored item that is found is marked downloaded, whatever its stored
            // status.
            if (downloadItem != null)
            {
                await this.helper.MarkAsDownloadedAndExtractAsync(downloadItem);
            }
        }

        /// <summary>
        /// Runs once per received chunk; each call resolves the item and output path again, writes
        /// the chunk and updates the running total.
        /// </summary>
        public override async void DidReceiveData(NSUrlSession session, NSUrlSessionDataTask task, NSData data)
        {
            if (!this.downloadEntries.TryGetValue(task.OriginalRequest.Url.AbsoluteString, out ScheduleDownloadEntry downloadEntry))
            {
                return;
            }

            var downloadingItem = await this.helper.GetDownloadItem(Convert.ToInt32(downloadEntry.DownloadingItemId));
            DownloadResult result = DownloadResult.Ok;
            // For example, item id 42 writes to 42.mp4 inside the item's destination folder, so
            // every chunk of that item lands in one file.
            string outputLocation = Path.Combine(await this.helper.GetDownloadDestinationPath(downloadingItem), $"{downloadEntry.DownloadingItemId}.mp4");

            Stream stream = null;
            // Declared outside the try block so the finally block can compare it with the running
            // total.
            var receivedLength = 0L;
            // Holds the total received so far for this task once the chunk is written.
            var bytesReceived = 0L;

            try
            {
                // Retrieve file length.
                receivedLength = task.Response.ExpectedContentLength;

                // Chunks after this task's first are appended, so they accumulate across calls. A
                // file left from an earlier attempt is replaced by the first chunk, not extended.
                if (this.receivedBytes.ContainsKey(task.TaskIdentifier) && this.fileSystem.FileExists(outputLocation))
                {
                    // A later chunk of the same task is appended after the bytes already written.
                    stream = this.fileSystem.OpenForAppend(outputLocation);
                }
                else
                {
                    // This is the task's first chunk, or the file is gone, so a new file is
                    // started.
                    stream = this.fileSystem.CreateNew(outputLocation);
                }

                // Save data to stream.
                var chunk = data.ToArray();
                // Written before the counter is updated, so the total counts only bytes that
                // reached the stream.
                await stream.WriteAsync(chunk, 0, chunk.Length);
                // Returns the new total; for example, chunks of 400 and 600 bytes give 400, then
                // 1000.
                bytesReceived = this.receivedBytes.AddOrUpdate(task.TaskIdentifier, chunk.Length, (key, total) => total + chunk.Length);

                if (downloadEntry.DownloadProgressHandler != null)
                {
                    // The helper turns the expected length and the running total into the progress
                    // value passed to the handler.
                    double progress = this.helper.UpdateProgress(receivedLength, bytesReceived);
                    this.logger.LogDebug(" INFO : Current progress = " + progress + " ReceivedLength = " + receivedLength);
                    // Passes the cumulative byte count, unlike the zero-byte reports in the other
                    // callbacks.
                    downloadEntry.DownloadProgressHandler.Handle(progress, bytesReceived, downloadEntry.DownloadRetry, downloadEntry.Status.GetValueOrDefault());
                }


                // Ensures that we can cancel a download before it finishes downloaded locally
                if (downloadEntry.Status != DownloadStatus.Cancelled)
                {
                    // Set after every chunk while the entry is not cancelled, so a Restricted
                    // entry goes back to Downloading once data flows again.
                    downloadEntry.Status = DownloadStatus.Downloading;
                }
                else
                {
                   // Runs after this chunk is already on disk; the entry stays Cancelled, so each
                   // further chunk takes this branch again.
                   this.helper.MarkAsDeletedAsync(downloadingItem, false);
                   await this.notificationService.ShowNotificationAsync(this.resourceLoader.GetText(Contracts.Core.Notification.DownloadingCanceled));
                }
            }
            catch (NetworkException)
            {
                // Network, access and web failures all map to NetworkFailed; other exception types
                // are not caught here.
                result = DownloadResult.NetworkFailed;
            }
            catch (UnauthorizedAccessException)
            {
                result = DownloadResult.NetworkFailed;
            }
            catch (WebException)
            {
                result = DownloadResult.NetworkFailed;
            }
            finally
            {
                // Called on a failure or once the expected length is reached; when the length is
                // unknown, after every chunk. The stream is closed so the next chunk can reopen the file.
                if (result != DownloadResult.Ok || receivedLength <= 0 || bytesReceived >= receivedLength)
                {
                    // With an expected length of 1000, nothing is reported after 400 bytes, and
                    // after 1000 bytes the handler gets HandleDownloadCompleted with Ok.
                    downloadEntry.DownloadProgressHandler?.HandleDownloadCompleted(downloadingItem, result);
                }

                // Null when the failure came before the file was opened.
                stream?.Dispose();
            }
        }
    }
}
