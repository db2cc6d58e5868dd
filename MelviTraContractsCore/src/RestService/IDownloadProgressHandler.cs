using System.Threading;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;

namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// Hears the progress a download manager reports for a file being saved.
    /// </summary>
    public interface IDownloadProgressHandler
    {
        Task OnDownloadProgressAsync(DownloadProgress downloadProgress, DownloadStatus status, CancellationToken cancellationToken = default(CancellationToken));
    }
}
