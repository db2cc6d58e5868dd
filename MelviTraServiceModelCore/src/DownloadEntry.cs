/*
 * Describes one download: its URL, destination path and progress reporter are fixed when it is
 * built, and each entry gets its own cancellation source. Status, request identifier and display
 * item can be changed later. Two entries count as the same download when both URL and path match,
 * whatever their progress, status or times. ScheduleDownloadEntry adds optional start and end
 * times and a stream, and it counts as scheduled until that stream is set.
 */
using MelviTra.ServiceModel.Core.Contracts;
using MelviTra.ServiceModel.Core.Enums;
using System;
using System.Threading;

namespace MelviTra.ServiceModel.Core
{
    public partial class ScheduleDownloadEntry : DownloadEntry
    {
        readonly DateTime? _startTime;
        readonly DateTime? _endTime;
        System.IO.Stream _stream;

        #region Public Properties

        public DateTime? StartTime => _startTime;
        public DateTime? EndTime => _endTime;

        public System.IO.Stream Stream { set => _stream = value; }

        /// <summary>
        /// Setting Stream back to null makes the entry count as scheduled again.
        /// </summary>
        public bool IsScheduled => _stream is null;

        #endregion

        #region Constructors

        public ScheduleDownloadEntry(string url, string destinationFilePath, IDownloadProgress progress, DateTime? startTime, DateTime? endTime)
            : base(url, destinationFilePath, progress)
        {
            _startTime = startTime;
            _endTime = endTime;
        }

        #endregion
    }

    /// <summary>
    /// Represent A Download Entry.
    /// </summary>
    public partial class DownloadEntry : IEquatable<DownloadEntry>
    {
        readonly string _address;
        readonly string _destinationFilePath;
        readonly IDownloadProgress _progress;
        /// <summary>
        /// Each entry has its own source, so cancelling one entry leaves the tokens of other
        /// entries untouched.
        /// </summary>
        readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Nullable, so a new entry has no status until one is assigned.
        /// </summary>
        DownloadStatus? _downloadStatus;
        string _requestIdentifier = null;

        DownloadingItem _downloadingItem;

        #region Public Properties

        public string Url => _address;

        public string DestinationFilePath => _destinationFilePath;

        public IDownloadProgress Progress => _progress;

        public CancellationTokenSource CancellationTokenSource => _cancellationTokenSource;

        public DownloadStatus? DownloadStatus { get => _downloadStatus; set => _downloadStatus = value; }

        public string RequestIdentifier { set => _requestIdentifier = value; }

        public DownloadingItem DownloadingItem { get => _downloadingItem; set => _downloadingItem = value; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public DownloadEntry(string url, string destinationFilePath, IDownloadProgress progress)
        {
            _address = url;
            _destinationFilePath = destinationFilePath;
            _progress = progress;
            _cancellationTokenSource = new CancellationTokenSource();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Uses ordinal string comparison, so a URL that differs only in letter case counts as a
        /// different entry. A ScheduleDownloadEntry equals a plain entry that has the same URL and
        /// path.
        /// </summary>
        public bool Equals(DownloadEntry other)
        {
            // One entry a URL: the same address to the same file is the same download.
            return other != null && _address == other.Url && _destinationFilePath == other.DestinationFilePath;
        }

        #endregion
    }
}
