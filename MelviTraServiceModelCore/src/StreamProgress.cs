using MelviTra.ServiceModel.Core.Contracts;

namespace MelviTra.ServiceModel.Core
{
    /// <summary>
	/// Represent The Stream Progress.
    /// </summary>
    public class StreamProgress
    {
        /// <summary>
        /// Values are stored as given. Nothing keeps Progress consistent with Bytes and TotalBytes.
        /// </summary>
        double _progress;
        long _bytes;
        long _totalBytes;
        IDownloadProgress _downloadProgress;

        #region Constructors

        /// <summary>
        /// Progress of a stream of totalBytes (null when the size is unknown), reported to
        /// downloadProgress.
        /// </summary>
        public StreamProgress(long? totalBytes, IDownloadProgress downloadProgress)
        {
            _totalBytes = totalBytes ?? 0;
            _downloadProgress = downloadProgress;
        }

        #endregion

        #region Public Properties

        public double Progress { get => _progress; set => _progress = value; }

        public long Bytes { get => _bytes; set => _bytes = value; }

        public long TotalBytes { get => _totalBytes; set => _totalBytes = value; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Records the bytes received so far, with their share of the total, and reports them.
        /// </summary>
        public void Report(long bytes)
        {
            _bytes = bytes;
            _progress = _totalBytes > 0 ? (double)bytes / _totalBytes : 0;
            _downloadProgress?.Report(this);
        }

        #endregion
    }
}
