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
        private Section _section;
        private ChannelType? _channelType;

        // P - PROPERTIES
        // -----------------------

        [DataMember]
        public int Order { set => _order = value; }

        /// <summary>
        /// Only members with DataMember go through the data contract. Episode, Season, PosterUrl
        /// and PiconHash have no attribute, so they are never serialized that way.
        /// </summary>
        [DataMember]
        public string Name { set => _name = value; }

        [DataMember]
        public string IndexableName { set => _indexableName = value; }

        [DataMember]
        public string Url { set => _url = value; }

        [DataMember]
        public string NameRaw { set => _nameRaw = value; }

        public int? Episode { set => _episode = value; }

        public int? Season { set => _season = value; }

        public string PosterUrl { set => _posterUrl = value; }

        public string PiconHash { set => _piconHash = value; }

        [DataMember]
        public string Logo { set => _logo = value; }

        /// <summary>
        /// Favourite, new-flag, modification date, section and type are all ignored by the data
        /// contract and stay local.
        /// </summary>
        [IgnoreDataMember]
        public bool IsFavourite { set => _isFavourite = value; }

        [IgnoreDataMember]
        public bool? IsNew { set => _isNew = value; }

        [IgnoreDataMember]
        public DateTime? LastModifiedDate { set => _lastModifiedDate = value; }

        [IgnoreDataMember]
        public Guid? SectionId { set => _sectionId = value; }

        /// <summary>
        /// Both the section reference and its id are stored. Nothing here keeps the two in
        /// agreement.
        /// </summary>
        [IgnoreDataMember]
        public Section Section { set => _section = value; }

        [IgnoreDataMember]
        public ChannelType? ChannelType { set => _channelType = value; }
    }
}
