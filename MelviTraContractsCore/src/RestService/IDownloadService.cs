using System.Threading;
using System.Threading.Tasks;
using MelviTra.ServiceModel.Core.Contracts;

namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// Downloads a URL to a file.
    /// </summary>
    public interface IDownloadService
    {
        /// <summary>
        /// Returns the path of the file written; a null destinationFilePath takes the file
        /// system's path for the url.
        /// </summary>
        Task<string> DownloadFileAsync(string url,
                                       IDownloadProgress progress = null,
                                       CancellationToken cancellationToken = new CancellationToken(),
                                       string destinationFilePath = null);
    }
}
