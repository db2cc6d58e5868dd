using MelviTra.ServiceModel.Core.Enums;

namespace MyTV.ServiceModel
{
    // D - DOWNLOAD ITEM PROGRESS
    // -----------------------

    /// <summary>
    /// The progress of a download item as the progress handler writes it: the item's status and
    /// its byte counts.
    /// </summary>
    public class DownloadItemProgress
    {
        // F - FIELDS
        // -----------------------

        private readonly DownloadItem _item;

        public DownloadItemProgress(DownloadItem item)
        {
            _item = item;
        }

        // P - PROPERTIES
        // -----------------------

        public DownloadStatus Status { get => _item.DownloadStatus; set => _item.DownloadStatus = value; }

        public long TotalBytesLength { get => _item.TotalBytesLength; set => _item.TotalBytesLength = value; }

        public long DownloadedLength { get => _item.DownloadedLength; set => _item.DownloadedLength = value; }
    }
}
