using System;
using MelviTra.Contracts.Core.DataModel;
using MyTV.ServiceModel.Contracts;
using SQLite;

namespace MyTV.DataModel.Dao
{
    /// <summary>
    /// Represents a single program broadcast
    /// </summary>
    [Table("DbProgramme")]
    public class DbProgramme : IDataAccessObject, IHasLastModifiedDate
    {
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        [PrimaryKey]
        public Guid Id { get; set; }

        /// <summary>
        /// The date and time and channel of the programme
        /// </summary>
        [NotNull]
        [Indexed(Name = "Programme_IndexableName_Index", Unique = false)]
        public string IndexableName { get; set; }

        /// <summary>
        /// The subtitle the programme has
        /// </summary>
        public string Subtitle { get; set; }

        /// <summary>
        /// The summary of the programme
        /// </summary>
        public string Summary { get; set; }

        /// <summary>
        /// The title of the programme
        /// </summary>
        [NotNull]
        [Indexed(Name = "Programme_Title_Index", Unique = false)]
        public string Title { get; set; }

        /// <summary>
        /// The language of the programme
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// The starting point the programme is scheduled for
        /// </summary>
        [Indexed(Name = "Programme_StartDate_Index", Unique = false)]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// The end date the programme is scheduled for
        /// </summary>
        [Indexed(Name = "Programme_EndDate_Index", Unique = false)]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Indicates if the programme is a favourite
        /// </summary>
        public bool IsFavourite { get; set; }

        /// <summary>
        /// The date the programme was last modified
        /// </summary>
        public DateTime? LastModifiedDate { get; set; }
    }
}
