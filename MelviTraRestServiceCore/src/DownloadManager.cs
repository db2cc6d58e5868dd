/*
 * Runs downloads one after another from a concurrent queue of DownloadEntry values and exposes
 * their status and progress by channel URL. On each pass, Start enqueues currentDownloadEntry,
 * shows a notification, persists the queue through the helper, downloads through IDownloadService,
 * records the finished file and dequeues the head. It stops on cancellation or when the queue
 * empties. CancelDownload cancels the shared token source, persists state for the URL, waits for
 * the running Start to end and then launches a new Start with a fresh token source; isRunning and
 * runningStart are the state these paths share.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.NotificationService;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MvvmCross.Localization;
using MyTV.ServiceModel;

namespace MelviTra.RestService.Core
{
    public class DownloadManager : IDownloadManager
    {
        private readonly IDownloadService downloadService;
        private readonly IBackgroundDownloadManagerHelper helper;
        private readonly INotificationService notificationService;
        private readonly IMvxTextProvider resourceLoader;

        /// <summary>
        /// FIFO: entries join at the tail on each pass, and TryDequeue removes the oldest.
        /// </summary>
        private readonly ConcurrentQueue<DownloadEntry> concurrentQueue;
        private DownloadEntry currentDownloadEntry;
        private bool isRunning;
        /// <summary>
        /// Shared by StopCurrentDownload and Start. Once cancelled it stays cancelled, which is why
        /// CancelDownload swaps in a new one.
        /// </summary>
        private CancellationTokenSource downloadCancellation = new CancellationTokenSource();
        /// <summary>
        /// Starts out completed, so the first CancelDownload waits on nothing before its restart.
        /// </summary>
        private Task runningStart = Task.CompletedTask;

        public DownloadManager(
            IDownloadService downloadService,
            IBackgroundDownloadManagerHelper helper,
            INotificationService notificationService,
            IMvxTextProvider resourceLoader
        )
        {
            this.downloadService = downloadService;
            this.helper = helper;
            this.notificationService = notificationService;
            this.resourceLoader = resourceLoader;
            concurrentQueue = new ConcurrentQueue<DownloadEntry>();
        }

        public event EventHandler<DownloadProgress> ProgressChanged;

        /// <summary>
        /// Read from the queued entry of the channel's URL.
        /// </summary>
        public DownloadStatus? GetDownloadStatus(Channel channel) => FindDownloadEntry(channel)?.DownloadStatus;

        /// <summary>
        /// Null when the URL has no queued entry or when its Progress is not a DownloadProgress.
        /// </summary>
        public DownloadProgress GetDownloadProgress(Channel channel) => FindDownloadEntry(channel)?.Progress as DownloadProgress;

        /// <summary>
        /// Returns the first queued entry whose Url equals the channel's; a null channel compares
        /// against a null Url. Null entries are skipped, since Start enqueues currentDownloadEntry
        /// as it is.
        /// </summary>
        private DownloadEntry FindDownloadEntry(Channel channel) =>
            concurrentQueue.FirstOrDefault(entry => entry != null && entry.Url == channel?.Url);

        /// <summary>
        /// Being async void, this cannot be awaited, and callers cannot observe its failures. The
        /// continuation runs however StopCurrentDownload ended, even if it faulted. Because the
        /// continuation is an async lambda, ContinueWith yields a Task&lt;Task&gt;, so this await
        /// ends when the lambda returns its inner task at its first pending await, not when the
        /// restart finishes.
        /// </summary>
        public async void CancelDownload(string url)
        {
            await StopCurrentDownload(url).ContinueWith(
                async task =>
                {
                    var downloadingItems = await helper.RetrieveDownloadingQueueAsync();
                    // Reloads the persisted queue and writes a copy back. If
                    // RetrieveDownloadingQueueAsync returns null, the ConcurrentQueue constructor
                    // throws, which faults only the inner task.
                    var newDownloadingItems = new ConcurrentQueue<DownloadingItem>(downloadingItems);

                    await helper
                        .SaveDownloadingQueueAsync(
                            newDownloadingItems ?? new ConcurrentQueue<DownloadingItem>()
                        )
                        .ConfigureAwait(false);

                    isRunning = false;
                    // WhenAny waits for the previous Start to finish but, unlike awaiting it
                    // directly, does not rethrow its failure.
                    await Task.WhenAny(runningStart).ConfigureAwait(false);
                    downloadCancellation = new CancellationTokenSource();
                    // The new Start gets the fresh token, since the old source stays cancelled.
                    runningStart = Start(downloadCancellation.Token);
                    await runningStart.ConfigureAwait(false);
                }
            );
        }

        private Task StopCurrentDownload(string url)
        {
            // Cancelling first lets the running DownloadFileAsync throw
            // OperationCanceledException, on which Start dequeues and stops. The helper
            // bookkeeping then runs on the thread pool, saving the URL as finished before removing
            // it from the cache.
            downloadCancellation.Cancel();
            return Task.Run(async () => 
            {
                await helper.SaveFinishedDownloads(url).ConfigureAwait(false);
                await helper.RemoveFromCache(url).ConfigureAwait(false);
            });
        }

        private async Task Start(CancellationToken token = new CancellationToken())
        {
            var passNumber = 0;
            // The resource texts are fetched once per Start. The first is a format taking the pass
            // number and the queue count; for example, pass 2 with 3 queued entries fills in 2 and
            // 3.
            var downloadingItemMsgFormat = resourceLoader.GetText("DownloadItem2Msg");
            var downloadItemTitle = resourceLoader.GetText("DownloadItemTitle");

            while (true)
            {
                passNumber++;
                isRunning = true;

                concurrentQueue.Enqueue(currentDownloadEntry);
                var downloadingItemMsg = string.Format(
                    downloadingItemMsgFormat,
                    passNumber,
                    concurrentQueue.Count
                );

                notificationService.ShowDownloadingMessage(downloadItemTitle, downloadingItemMsg);

                // The queue is persisted with the current entry in it, before the download begins.
                await helper.SaveDownloadingQueueAsync(concurrentQueue).ConfigureAwait(false);

                if (currentDownloadEntry.Progress is DownloadProgress progress)
                {
                    // A handler is attached on every pass. It forwards each change as this
                    // manager's ProgressChanged, passing the DownloadProgress rather than the
                    // stream progress value.
                    progress.ProgressChanged += (sender, streamProgress) => ProgressChanged?.Invoke(this, progress);
                }

                string filePath;
                try
                {
                    filePath = await downloadService
                        .DownloadFileAsync(
                            currentDownloadEntry.Url,
                            currentDownloadEntry.Progress,
                            token
                        )
                        .ConfigureAwait(false);
                }
                catch (OperationCanceledException ex)
                {
                    // A cancelled download is dropped from the head without calling
                    // SaveFinishedDownloads here, because StopCurrentDownload does that for the
                    // cancelled URL. Any other exception leaves Start faulted, which
                    // CancelDownload's WhenAny tolerates.
                    concurrentQueue.TryDequeue(out _);
                    isRunning = false;
                    break;
                }

                // Only a download that returned has its URL recorded as finished, and this happens
                // before the head entry is removed.
                await helper.SaveFinishedDownloads(currentDownloadEntry.Url).ConfigureAwait(false);
                concurrentQueue.TryDequeue(out _);

                // The loop ends only on cancellation, on another exception, or when this dequeue
                // empties the queue; otherwise it starts the next pass.
                if (concurrentQueue.IsEmpty)
                {
                    notificationService.ClearDownloadingMessage();
                    isRunning = false;
                    break;
                }
            }
        }
    }
}
