namespace MyTV.Backend.ServiceModel
{
    using ProtoBuf;
    using System.Runtime.Serialization;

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
        public bool IsLive { get; }

        [IgnoreDataMember]
        public bool IsVod { get; }
    }
}
