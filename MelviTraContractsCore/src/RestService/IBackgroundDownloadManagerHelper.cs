using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core;

namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// Keeps a download manager's queue and finished downloads across starts.
    /// </summary>
    public interface IBackgroundDownloadManagerHelper
    {
        Task<IEnumerable<DownloadingItem>> RetrieveDownloadingQueueAsync();

        Task SaveDownloadingQueueAsync<TItem>(ConcurrentQueue<TItem> queue);

        Task SaveFinishedDownloads(string url);

        Task RemoveFromCache(string url);
    }
}
