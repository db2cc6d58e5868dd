namespace MelviTra.Contracts.Core.RestService
{
    /// <summary>
    /// Runs the queued downloads.
    /// </summary>
    public interface IDownloadManager
    {
        void CancelDownload(string url);
    }
}
