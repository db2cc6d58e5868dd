using MelviTra.ServiceModel.Core.Enums;

namespace MyTV.ServiceModel
{
    // D - DOWNLOAD ITEM STATE
    // -----------------------

    /// <summary>
    /// The state of a download item as the download managers read it: the item's own status, URL
    /// and file path.
    /// </summary>
    public class DownloadItemState
    {
        // F - FIELDS
        // -----------------------

        private readonly DownloadItem _item;

        public DownloadItemState(DownloadItem item)
        {
            _item = item;
        }

        // P - PROPERTIES
        // -----------------------

        public DownloadStatus Status => _item.DownloadStatus;

        public string Url => _item.Url;

        public string FileName => _item.Path;

        public DownloadItemProgress Progress => new DownloadItemProgress(_item);
    }
}
