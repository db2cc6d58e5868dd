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

        #region Public Properties

        public double Progress { set => _progress = value; }

        public long Bytes { set => _bytes = value; }

        public long TotalBytes { set => _totalBytes = value; }

        #endregion
    }
}
