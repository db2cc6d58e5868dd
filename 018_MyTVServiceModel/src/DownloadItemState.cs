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

        public DownloadStatus Status { get => _item.DownloadStatus; set => _item.DownloadStatus = value; }

        public string Url { get => _item.Url; set => _item.Url = value; }

        public string FileName { get => _item.Path; set => _item.Path = value; }

        public DownloadItemProgress Progress => new DownloadItemProgress(_item);
    }
}
