/*
 * Maps one channel row. Its table is created at startup along with every other IDataAccessObject
 * class in the assembly. Url is the unique natural key beside the Guid, and SectionId ties the row
 * to a section. The indexes on IndexableName, IsNew, SectionId and ChannelType serve lookups by
 * those columns.
 */
using MelviTra.Contracts.Core.DataModel;
using SQLite;
using System;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.Enums;

namespace MyTV.DataModel.Dao
{
    [Table(nameof(DbChannel))]
    public class DbChannel : IDataAccessObject, IHasLastModifiedDate
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public int Order { get; set; }
        public int? EpisodeNumber { get; set; }
        public int? SeasonNumber { get; set; }
        [Indexed(Name = "Channel_IndexableName_Index", Unique = false), NotNull]
        public string IndexableName { get; set; }
        /// <summary>
        /// Unique, so a plain insert of a second row with the same Url fails with a constraint
        /// error instead of adding a duplicate.
        /// </summary>
        [Unique, NotNull]
        public string Url { get; set; }
        public string PosterUrl { get; set; }
        public string LogoUrl { get; set; }
        [NotNull]
        public string Name { get; set; }
        [NotNull]
        public string NameRaw { get; set; }
        public string PiconHash { get; set; }
        [NotNull]
        public bool IsFavourite { get; set; }
        [NotNull]
        public bool IsLive { get; set; }
        [Indexed(Name = "Channel_IsNew_Index", Unique = false), NotNull]
        public bool IsNew { get; set; }
        public DateTime? LastModifiedDate { get; set; }
        [Indexed]
        public Guid SectionId { get; set; }
        [Indexed(Name = "Channel_ChannelType_Index", Unique = false)]
        public ChannelType? ChannelType { get; set; }
    }
}
