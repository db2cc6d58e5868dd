using MelviTra.ServiceModel.Core.Contracts;
using MelviTra.ServiceModel.Core.Enums;
using System;

namespace MelviTra.ServiceModel.Core
{
    /// <summary>
	/// Report The Download Progress and communicate to the Queues.
    /// </summary>
    public class DownloadProgress : Progress<StreamProgress>, IDownloadProgress
    {
        /// <summary>
        /// Status handlers are kept here rather than going through Progress&lt;T&gt;.Report, so
        /// they run synchronously on whichever thread reports the status.
        /// </summary>
        EventHandler<DownloadStatus> _downloadStatusChanged;
        Guid? _referenceId;
        string _fileNameToSave;
        Uri _uri;
        StreamProgress _lastProgress;

        #region Public Properties

        /// <summary>
        /// Write-only. It becomes the event sender as a string, or null if never set.
        /// </summary>
        public Guid? ReferenceId { set => _referenceId = value; }

        /// <summary>
        /// The file the download is saved to.
        /// </summary>
        public string FileNameToSave { get => _fileNameToSave; set => _fileNameToSave = value; }

        /// <summary>
        /// The address downloaded.
        /// </summary>
        public Uri Uri { get => _uri; set => _uri = value; }

        /// <summary>
        /// The bytes received so far and the size of the whole download, as last reported.
        /// </summary>
        public long DownloadedLength => _lastProgress?.Bytes ?? 0;

        public long TotalBytesLength => _lastProgress?.TotalBytes ?? 0;

        #endregion

        #region Public Events 

        public event EventHandler<DownloadStatus> DownloadStatusChanged
        {
            add => _downloadStatusChanged += value;
            remove => _downloadStatusChanged -= value;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Keeps the stream's progress as it is reported, before the handlers hear it.
        /// </summary>
        protected override void OnReport(StreamProgress value)
        {
            _lastProgress = value;
            base.OnReport(value);
        }

        /// <summary>
        /// Explicit implementation: callers must hold an IDownloadProgress to report a status.
        /// </summary>
        void IDownloadProgress.ReportDownloadStatus(DownloadStatus value)
        {
            _downloadStatusChanged?.Invoke(_referenceId?.ToString(), value);
        }

        #endregion
    }
}
