using System;
using MelviTra.Contracts.Core.DataModel;
using MyTV.ServiceModel.Contracts;
using SQLite;

namespace MyTV.DataModel.Dao
{
    /// <summary>
    /// A collection class used to retain recent movies, playlists, programmes, serieses and videos. Call it recent item.
    /// </summary>
    [Table("DbRecent")]
    public class DbRecent : IDataAccessObject, IHasLastModifiedDate
    {
        /// <summary>
        /// The unique identifier of the recent
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }

        /// <summary>
        /// The position in the video
        /// </summary>
        public TimeSpan? Position { get; set; }

        /// <summary>
        /// The entity urn of the item this recent item belongs to
        /// </summary>
        [NotNull]
        [Unique]
        [Indexed(Name = "Recent_EntityUrn_Index", Unique = true)]
        public string EntityUrn { get; set; }

        /// <summary>
        /// The date the item was last modified
        /// </summary>
        [NotNull]
        public DateTime? LastModifiedDate { get; set; }
    }
}
