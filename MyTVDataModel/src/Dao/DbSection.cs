using System;
using MelviTra.Contracts.Core.DataModel;
using MyTV.ServiceModel.Contracts;
using SQLite;

namespace MyTV.DataModel.Dao
{
    /// <summary>
    /// A section is a collection of subscribable plugins
    /// </summary>
    /// <seealso cref="MelviTra.Contracts.Core.DataModel.IDataAccessObject"/>
    [Table("DbSection")]
    public class DbSection : IDataAccessObject, IHasLastModifiedDate
    {
        /// <summary>
        /// The unique identifier of the section
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }

        /// <summary>
        /// The label of the section
        /// </summary>
        [NotNull]
        public string Name { get; set; }

        /// <summary>
        /// The order of the section
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// The date the section was last modified
        /// </summary>
        public DateTime? LastModifiedDate { get; set; }

        /// <summary>
        /// A value indicating whether this section is locked or not
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// The playlist identifier this section belongs to
        /// </summary>
        [Indexed]
        public Guid PlaylistId { get; set; }
    }
}
