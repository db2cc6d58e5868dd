namespace MyTV.Backend.ServiceModel
{
    using ProtoBuf;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// ProtoMember numbers identify fields on the wire; add new members with unused numbers rather
    /// than reordering.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class Channel
    {
        [DataMember]
        [ProtoMember(1)]
        public int Order { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string Name { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public string IndexableName { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public string Url { get; set; }

        [DataMember]
        [ProtoMember(5)]
        public string NameRaw { get; set; }

        [DataMember]
        [ProtoMember(6)]
        public string Logo { get; set; }

        /// <summary>
        /// Excluded from the DataContract format and has no ProtoMember, so neither format carries
        /// it.
        /// </summary>
        [IgnoreDataMember]
        public bool IsLive => !MediaFile.IsMatch(Url ?? string.Empty);

        /// <summary>
        /// A film: a media file whose name carries no season and episode (those are series).
        /// </summary>
        [IgnoreDataMember]
        public bool IsVod => !IsLive && !Episode.IsMatch(NameRaw ?? Name ?? string.Empty);

        /// <summary>
        /// A stream that ends, as a file or an Xtream Codes film or episode does; live streams
        /// have no such address.
        /// </summary>
        private static readonly Regex MediaFile = new Regex(@"(\.(mp4|mkv|avi|mov|m4v|wmv|flv|webm|mpg|mpeg)(\?.*)?$)|/(movie|series)/", RegexOptions.IgnoreCase);
        private static readonly Regex Episode = new Regex(@"\bS\d+[\s._-]*E\d+\b|\b\d+x\d+\b", RegexOptions.IgnoreCase);
    }
}
