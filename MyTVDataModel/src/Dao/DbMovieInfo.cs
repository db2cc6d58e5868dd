using System;
using MelviTra.Contracts.Core.DataModel;
using SQLite;

namespace MyTV.DataModel.Dao
{
    /// <summary>
    /// Data access object of the Movie information
    /// </summary>
    [Table("DbMovieInfo")]
    public class DbMovieInfo : IDataAccessObject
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
        /// Gets or sets the unique identifier of the movie
        /// </summary>
        public int Identifier { get; set; }

        /// <summary>
        /// Gets or sets the popularity
        /// </summary>
        public double Popularity { get; set; }

        /// <summary>
        /// Gets or sets the runtime in minutes
        /// </summary>
        public int Runtime { get; set; }

        /// <summary>
        /// Gets or sets the average of all votes
        /// </summary>
        public double VoteAverage { get; set; }

        /// <summary>
        /// Gets or sets the number of votes
        /// </summary>
        public int VoteCount { get; set; }

        /// <summary>
        /// Gets or sets the imdb identifier
        /// </summary>
        [Unique]
        public string ImdbId { get; set; }

        /// <summary>
        /// Gets or sets the original title
        /// </summary>
        public string OriginalTitle { get; set; }

        /// <summary>
        /// Gets or sets the overview
        /// </summary>
        public string Overview { get; set; }

        /// <summary>
        /// Gets or sets the current status of the movie
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets the title
        /// </summary>
        [Indexed(Name = "MovieInfo_Title_Index", Unique = false)]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the genres
        /// </summary>
        public byte[] GenresBlob { get; set; }

        /// <summary>
        /// Gets or sets the images
        /// </summary>
        public byte[] ImagesBlob { get; set; }

        /// <summary>
        /// Gets or sets the videos
        /// </summary>
        public byte[] VideosBlob { get; set; }

        /// <summary>
        /// Gets or sets the backdrops
        /// </summary>
        public byte[] BackdropsBlob { get; set; }

        /// <summary>
        /// Gets or sets the entity urn of the movie
        /// </summary>
        [Indexed(Name = "MovieInfo_EntityUrn_Index", Unique = true)]
        [Unique]
        public string EntityUrn { get; set; }
    }
}
