/*
 * Records one download. Name, target path, source URL, notes and status belong to its data
 * contract, while the linked entity URN, an optional time window and the byte counters stay
 * outside it. IsRange, Guid and State are computed from these fields each time they are read.
 */
using System;
using System.Runtime.Serialization;
using MelviTra.ServiceModel.Core.Enums;

namespace MyTV.ServiceModel
{
    // D - DOWNLOAD ITEM
    // -----------------------

    [DataContract]
    public class DownloadItem : BaseServiceModel
    {
        // F - FIELDS
        // -----------------------

        private string _name;
        private string _path;
        private string _url;
        private string _notes;
        private DownloadStatus _downloadStatus;
        private string _entityUrn;
        private DateTime? _startDate;
        private DateTime? _endDate;
        /// <summary>
        /// Both counters are longs, so sizes past int.MaxValue bytes still fit.
        /// </summary>
        private long _totalBytesLength;
        private long _downloadedLength;

        // P - PROPERTIES
        // -----------------------

        [DataMember]
        public string Name { get => _name; set => _name = value; }

        [DataMember]
        public string Path { get => _path; set => _path = value; }

        [DataMember]
        public string Url { get => _url; set => _url = value; }

        [DataMember]
        public string Notes { get => _notes; set => _notes = value; }

        [DataMember]
        public DownloadStatus DownloadStatus { get => _downloadStatus; set => _downloadStatus = value; }

        [IgnoreDataMember]
        public string EntityUrn { get => _entityUrn; set => _entityUrn = value; }

        [IgnoreDataMember]
        public DateTime? StartDate { get => _startDate; set => _startDate = value; }

        [IgnoreDataMember]
        public DateTime? EndDate { get => _endDate; set => _endDate = value; }

        /// <summary>
        /// The size of the download and the bytes received so far, as last reported.
        /// </summary>
        [IgnoreDataMember]
        public long TotalBytesLength { get => _totalBytesLength; set => _totalBytesLength = value; }

        [IgnoreDataMember]
        public long DownloadedLength { get => _downloadedLength; set => _downloadedLength = value; }

        /// <summary>
        /// Both dates must be set: a StartDate with a null EndDate gives false.
        /// </summary>
        [IgnoreDataMember]
        public bool IsRange => _startDate.HasValue && _endDate.HasValue;

        [IgnoreDataMember]
        public Guid? Guid => Id;

        /// <summary>
        /// Each read builds a new DownloadItemState from this item, so repeated reads return
        /// separate objects.
        /// </summary>
        [IgnoreDataMember]
        public DownloadItemState State => new DownloadItemState(this);
    }
}
