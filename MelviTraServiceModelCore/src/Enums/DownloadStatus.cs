/*
 * Download states; Schedule is zero, so an unset DownloadStatus value reads as Schedule.
 */
namespace MelviTra.ServiceModel.Core.Enums
{
    public enum DownloadStatus
    {
        Schedule,
        Pending,
        Downloading,
        Downloaded,
        Cancelled,
        Error,
        Preparing,
        Queued,
        Unknown,
        WaitingToRetry
    }
}
