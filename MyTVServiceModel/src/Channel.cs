/*
 * Describes one channel as a data contract carrying order, names, stream URL and logo, plus local
 * state such as favourite and new flags, section and channel type. Equals(Channel) compares by Url
 * rather than the Id used by the base Equals, so the chosen overload matters. Two channels with
 * the same Url and different Ids are equal when both are typed as Channel, but unequal when
 * compared as BaseServiceModel.
 */
using System;
using MyTV.ServiceModel.Enums;
using System.Runtime.Serialization;
using MyTV.ServiceModel.Contracts;

namespace MyTV.ServiceModel
{
    // C - CHANNEL
    // -----------------------

    [DataContract]
    public partial class Channel : BaseServiceModel, IEquatable<Channel>, IHasLastModifiedDate
    {
        // F - FIELDS
        // -----------------------

        private int _order;
        private string _name;
        private string _indexableName;
        private string _url;
        private string _nameRaw;
        private int? _episode;
        private int? _season;
        private string _posterUrl;
        private string _piconHash;
        private string _logo;
        private bool _isFavourite;
        private bool? _isNew;
        private DateTime? _lastModifiedDate;
        private Guid? _sectionId;
        /// <summary>
        /// Section and SectionId are separate fields, and nothing here keeps the id in step with
        /// the object.
        /// </summary>
        private Section _section;
        private ChannelType? _channelType;

        // P - PROPERTIES
        // -----------------------

        [DataMember]
        public int Order { get => _order; set => _order = value; }

        [DataMember]
        public string Name { get => _name; set => _name = value; }

        [DataMember]
        public string IndexableName { get => _indexableName; set => _indexableName = value; }

        [DataMember]
        public string Url { get => _url; set => _url = value; }

        [DataMember]
        public string NameRaw { get => _nameRaw; set => _nameRaw = value; }

        /// <summary>
        /// Episode, Season, PosterUrl and PiconHash lack DataMember, so in this data contract they
        /// stay out of the serialized form, just like the IgnoreDataMember members below.
        /// </summary>
        public int? Episode { get => _episode; set => _episode = value; }

        public int? Season { get => _season; set => _season = value; }

        public string PosterUrl { get => _posterUrl; set => _posterUrl = value; }

        public string PiconHash { get => _piconHash; set => _piconHash = value; }

        [DataMember]
        public string Logo { get => _logo; set => _logo = value; }

        [IgnoreDataMember]
        public bool IsFavourite { get => _isFavourite; set => _isFavourite = value; }

        [IgnoreDataMember]
        public bool? IsNew { get => _isNew; set => _isNew = value; }

        [IgnoreDataMember]
        public DateTime? LastModifiedDate { get => _lastModifiedDate; set => _lastModifiedDate = value; }

        [IgnoreDataMember]
        public Guid? SectionId { get => _sectionId; set => _sectionId = value; }

        [IgnoreDataMember]
        public Section Section { get => _section; set => _section = value; }

        [IgnoreDataMember]
        public ChannelType? ChannelType { get => _channelType; set => _channelType = value; }

        // M - METHODS
        // -----------------------

        public bool Equals(Channel other)
        {
            // A channel is known by its stream URL, which a stored channel keeps unique.
            return other != null && (ReferenceEquals(this, other) || (_url != null && _url == other.Url));
        }
    }
}
