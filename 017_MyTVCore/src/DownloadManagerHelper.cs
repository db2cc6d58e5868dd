using System;
using MelviTra.Contracts.Core.RestService;
using MelviTra.ServiceModel.Core;
using MyTV.DataModel.Contracts;

namespace MyTV.Core
{
    /// <summary>
    /// Builds the DownloadingItem for a URL. When the URL belongs to a known channel, the item is
    /// enriched with that channel's data.
    /// </summary>
    public class DownloadManagerHelper : IBackgroundDownloadManagerHelper
    {
        private readonly IChannelQuery channelQuery;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DownloadManagerHelper(IChannelQuery channelQuery)
        {
            this.channelQuery = channelQuery;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async System.Threading.Tasks.Task<DownloadingItem> GetDownloadingItem(
            string url, System.Threading.CancellationToken token)
        {
            DownloadingItem downloadingItem;
            // A matching channel supplies its own path and a cache path for its thumbnail. Any
            // other URL yields an item holding only that URL.
            var channel = await this.channelQuery.GetByUrlAsync(url).ConfigureAwait(false);

            // if its a channel, then we can do more (thumbnails)
            if (channel != null)
            {
                // get item
                downloadingItem =
                    new DownloadingItem(channel.UriPathAsString, channel.GetCacheThumbnailFilePath()) {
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
