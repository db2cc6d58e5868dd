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

        #region Public Properties

        /// <summary>
        /// Write-only. It becomes the event sender as a string, or null if never set.
        /// </summary>
        public Guid? ReferenceId { set => _referenceId = value; }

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
        /// Explicit implementation: callers must hold an IDownloadProgress to report a status.
        /// </summary>
        void IDownloadProgress.ReportDownloadStatus(DownloadStatus value)
        {
            _downloadStatusChanged?.Invoke(_referenceId?.ToString(), value);
        }

        #endregion
    }
}
