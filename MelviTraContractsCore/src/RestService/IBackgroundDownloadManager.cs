using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MyTV.ServiceModel;

namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// The phone's background download session: it keeps the download items across starts.
    /// </summary>
    public interface IBackgroundDownloadManager
    {
        Task<IEnumerable<DownloadItem>> FindAllDownloadItemsAsync(CancellationToken token = default(CancellationToken));
    }
}
