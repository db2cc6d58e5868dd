using System;

namespace MelviTra.ServiceModel.Core
{
    /// <summary>
	/// Represent A Download Entry Localizer Data Binding.
    /// </summary>
    public class DownloadingItem
    {
        /// <summary>
        /// Values are stored unchecked, and Id may stay null.
        /// </summary>
        string _name;
        Guid? _id;
        string _urn;
        string _url;
        string _thumbnailFilePath;
        object _channel;

        #region Constructors

        public DownloadingItem()
        {
        }

        /// <summary>
        /// An item for the URL downloaded, with where its thumbnail is kept, if it has one.
        /// </summary>
        public DownloadingItem(string url, string thumbnailFilePath = null)
        {
            _url = url;
            _thumbnailFilePath = thumbnailFilePath;
        }

        #endregion

        #region Public Properties

        public string Name { get => _name; set => _name = value; }

        public Guid? Id { get => _id; set => _id = value; }

        public string EntityUrn { get => _urn; set => _urn = value; }

        public string Url { get => _url; set => _url = value; }

        public string ThumbnailFilePath { set => _thumbnailFilePath = value; }

        /// <summary>
        /// The app's channel the URL belongs to, when it is one.
        /// </summary>
        public object Channel { get => _channel; set => _channel = value; }

        #endregion
    }
}
