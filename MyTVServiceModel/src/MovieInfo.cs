/*
 * Holds movie metadata as a data contract: ids, titles, overview, popularity, runtime, status,
 * genres, vote figures, and lists of image, video and backdrop URLs. A local EntityUrn is kept
 * outside the contract. IsValid combines checks on the contract fields in one expression.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

namespace MyTV.ServiceModel
{
    // M - MOVIE INFO
    // -----------------------

    [DataContract]
    public class MovieInfo : BaseServiceModel
    {
        // F - FIELDS
        // -----------------------

        private string _imdbId;
        private string _originalTitle;
        private string _overview;
        private double _popularity;
        /// <summary>
        /// A null runtime is what IsValid rejects; any value, zero included, is accepted.
        /// </summary>
        private int? _runtime;
        private string _status;
        private string _title;
        private List<string> _genres;
        private double _voteAverage;
        private int _voteCount;
        private List<string> _images;
        private List<string> _videos;
        private List<string> _backdrops;
        private string _entityUrn;

        // P - PROPERTIES
        // -----------------------

        [DataMember]
        public string ImdbId { get => _imdbId; set => _imdbId = value; }

        [DataMember]
        public string OriginalTitle { get => _originalTitle; set => _originalTitle = value; }

        [DataMember]
        public string Overview { get => _overview; set => _overview = value; }

        [DataMember]
        public double Popularity { get => _popularity; set => _popularity = value; }

        [DataMember]
        public int? Runtime { get => _runtime; set => _runtime = value; }

        [DataMember]
        public string Status { get => _status; set => _status = value; }

        [DataMember]
        public string Title { get => _title; set => _title = value; }

        [DataMember]
        public List<string> Genres { get => _genres; set => _genres = value; }

        [DataMember]
        public double VoteAverage { get => _voteAverage; set => _voteAverage = value; }

        [DataMember]
        public int VoteCount { get => _voteCount; set => _voteCount = value; }

        /// <summary>
        /// The three URL lists are backed by _images, _videos and _backdrops, whose names drop the
        /// Urls suffix.
        /// </summary>
        [DataMember]
        public List<string> ImageUrls { get => _images; set => _images = value; }

        [DataMember]
        public List<string> VideoUrls { get => _videos; set => _videos = value; }

        [DataMember]
        public List<string> BackdropUrls { get => _backdrops; set => _backdrops = value; }

        [IgnoreDataMember]
        public string EntityUrn { get => _entityUrn; set => _entityUrn = value; }

        [IgnoreDataMember]
        public bool IsValid
        {
            // Runtime only needs a value, so a runtime of 0 passes. Popularity must be above zero,
            // so a popularity of 0 fails. Genres, ImageUrls, VideoUrls and BackdropUrls must each
            // be non-null with at least one entry, so a movie with an empty VideoUrls list is
            // invalid. EntityUrn plays no part in the check.
            get => (_imdbId != null) &&
                   (_originalTitle != null) &&
                   (_overview != null) &&
                   (_popularity > 0f) &&
                   (_runtime.HasValue) &&
                   (_status != null) &&
                   (_title != null) &&
                   (_genres != null && _genres.Any()) &&
                   (_voteAverage != null) &&
                   (_voteCount != null) &&
                   (_images != null && _images.Any()) &&
                   (_videos != null && _videos.Any()) &&
                   (_backdrops != null && _backdrops.Any());
        }
    }
}
