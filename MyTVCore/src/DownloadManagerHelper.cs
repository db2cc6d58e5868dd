/*
 * Persists a download manager's queue to a store of download items and reads it back. Saving walks
 * a queue of DownloadEntry or DownloadingItem objects and stores each new URL as pending.
 * Retrieving maps the stored pending and downloading items back to DownloadingItem models.
 * Finishing and removing act on every stored item with a given URL. GetDownloadingItem builds the
 * object for a URL, adding a thumbnail path when the URL belongs to a stored channel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.AutoMappings;
using MyTV.Core.Extensions;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;

namespace MyTV.Core
{
    public class DownloadManagerHelper : IBackgroundDownloadManagerHelper
    {
        private readonly IChannelQuery channelQuery;
        private readonly IDownloadItemQuery downloadItemQuery;
        private readonly IDownloadItemCommand downloadItemCommand;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DownloadManagerHelper(IChannelQuery channelQuery, IDownloadItemQuery downloadItemQuery, IDownloadItemCommand downloadItemCommand)
        {
            this.channelQuery = channelQuery;
            this.downloadItemQuery = downloadItemQuery;
            this.downloadItemCommand = downloadItemCommand;
        }

        /// <summary>
        /// The stored queue: the items still pending or downloading.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async System.Threading.Tasks.Task<IEnumerable<DownloadingItem>> RetrieveDownloadingQueueAsync()
        {
            // ToList runs the mapping once, here, rather than each time the caller enumerates the
            // result.
            var downloadItems = await this.downloadItemQuery.GetPendingsAndDownloadingsAsync().ConfigureAwait(false);
            return downloadItems.Select(downloadItem => downloadItem.ToMelviTraModel()).ToList();
        }

        /// <summary>
        /// Stores each queued download (a download entry or a downloading item) not stored yet, as
        /// pending.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async System.Threading.Tasks.Task SaveDownloadingQueueAsync<TItem>(ConcurrentQueue<TItem> queue)
        {
            // Enumerating a ConcurrentQueue walks a snapshot, so enqueues or dequeues during the
            // loop don't break it. Nothing is removed from the queue.
            foreach (var queued in queue)
            {
                var downloadEntry = queued as DownloadEntry;
                // An entry supplies its wrapped DownloadingItem. If an entry wraps none, or the
                // element is not an entry, the element itself is tried as a DownloadingItem.
                // Elements of any other type give null for both and are skipped below.
                var downloadingItem = downloadEntry?.DownloadingItem ?? queued as DownloadingItem;
                var url = downloadEntry?.Url ?? downloadingItem?.Url;
                // The URL identifies a stored item, so an element without one, or one already
                // stored, is skipped. Saving the same queue again therefore adds no duplicates of
                // items stored before.
                if (url == null || await this.downloadItemQuery.ExistsAsync(url).ConfigureAwait(false))
                {
                    continue;
                }

                // Path comes only from a DownloadEntry, so an item queued bare is stored without a
                // destination. Id and EntityUrn come only from the DownloadingItem.
                await this.downloadItemCommand.SaveAsync(new DownloadItem
                {
                    Id = downloadingItem?.Id,
                    Name = downloadingItem?.Name ?? Path.GetFileName(url),
                    Url = url,
                    Path = downloadEntry?.DestinationFilePath,
                    EntityUrn = downloadingItem?.EntityUrn,
                    DownloadStatus = DownloadStatus.Pending
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The stored items of the URL are downloaded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async System.Threading.Tasks.Task SaveFinishedDownloads(string url)
        {
            // Every stored item with this URL is marked downloaded; a URL with no match leaves the
            // store unchanged.
            foreach (var downloadItem in await this.downloadItemQuery.GetByUrlAsync(url).ConfigureAwait(false))
            {
                downloadItem.DownloadStatus = DownloadStatus.Downloaded;
                await this.downloadItemCommand.SaveAsync(downloadItem).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The stored items of the URL are removed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async System.Threading.Tasks.Task RemoveFromCache(string url)
        {
            // Each stored item with the URL is deleted by its id, which must have a value for
            // Value to succeed.
            foreach (var downloadItem in await this.downloadItemQuery.GetByUrlAsync(url).ConfigureAwait(false))
            {
                await this.downloadItemCommand.DeleteAsync(downloadItem.Id.Value).ConfigureAwait(false);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async System.Threading.Tasks.Task<DownloadingItem> GetDownloadingItem(
            string url, System.Threading.CancellationToken token)
        {
            DownloadingItem downloadingItem;
            // A channel match yields an item built from the channel's own URL, with its cached
            // thumbnail path and the channel attached; any other URL gets an item holding just the
            // URL.
            var channel = await this.channelQuery.GetByUrlAsync(url).ConfigureAwait(false);

            // if its a channel, then we can do more (thumbnails)
            if (channel != null)
            {
                // get item
                downloadingItem =
                    new DownloadingItem(channel.Url, channel.GetCacheThumbnailFilePath()) {
                        Channel = channel
                    };
            }
            else
            {
                // get item
                downloadingItem = new DownloadingItem(url);
            }

            return downloadingItem;
        }
    }
}
