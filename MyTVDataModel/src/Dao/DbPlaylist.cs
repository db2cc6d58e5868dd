using System;
using MelviTra.Contracts.Core.DataModel;
using MyTV.ServiceModel.Contracts;
using MyTV.ServiceModel.Enums;
using SQLite;

namespace MyTV.DataModel.Dao
{
    /// <summary>
    /// playlist
    /// </summary>
    [Table("DbPlaylist")]
    public class DbPlaylist : IDataAccessObject, IHasLastModifiedDate
    {
        /// <summary>
        /// The unique identifier of the playlist
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the playlist
        /// </summary>
        [Unique]
        [NotNull]
        [MaxLength(128)]
        public string Name { get; set; }

        /// <summary>
        /// The contact/user identifier of the playlist
        /// Free credentials do not have such a ticket identifier
        /// </summary>
        [Unique]
        [MaxLength(50)]
        public string TicketId { get; set; }

        /// <summary>
        /// The url the playlist can be downloaded from
        /// </summary>
        [Unique]
        [NotNull]
        public string M3UUrl { get; set; }

        /// <summary>
        /// The processing state of the playlist
        /// </summary>
        public PlaylistProcessingState PlaylistProcessingState { get; set; }

        /// <summary>
        /// The date the playlist was last retrieved
        /// </summary>
        public DateTime LastRetrieveDate { get; set; }

        /// <summary>
        /// The date the playlist was modified
        /// </summary>
        public DateTime? LastModifiedDate { get; set; }

        /// <summary>
        /// The update frequency of the playlist
        /// </summary>
        public UpdateFrequency? UpdateFrequency { get; set; }

        /// <summary>
        /// The local file path to the playlist
        /// </summary>
        public string LocalPath { get; set; }
    }
}
