/*
 * Maps one download row: source Url, local Path, status, start and end times, and the downloaded
 * and total byte lengths that progress can be measured from.
 */
using MelviTra.Contracts.Core.DataModel;
using MelviTra.ServiceModel.Core.Enums;
using SQLite;
using System;

namespace MyTV.DataModel.Dao
{
    [Table(nameof(DbDownloadItem))]
    public class DbDownloadItem : IDataAccessObject
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        [NotNull]
        public string Name { get; set; }
        public string Path { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Indexed but not unique, so several download rows can point at the same Url.
        /// </summary>
        [NotNull]
        [Indexed(Name = "Download_ItemUrl_Index", Unique = false)]
        public string Url { get; set; }
        [NotNull]
        public DownloadStatus DownloadStatus { get; set; }
        /// <summary>
        /// Allows at most one download per EntityUrn. Null is still allowed, and SQLite lets many
        /// rows hold null in a unique column.
        /// </summary>
        [Unique]
        [Indexed(Name = "Download_EntityUrn_Index", Unique = true)]
        public string EntityUrn { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public long TotalBytesLength { get; set; }
        public long DownloadedLength { get; set; }
    }
}
