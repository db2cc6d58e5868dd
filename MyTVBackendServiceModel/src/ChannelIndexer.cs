/*
 * Holds four strings for a channel (name, display name, indexable name and country), serialized by
 * data contract and by protobuf under tags 1 through 4.
 */
namespace MyTV.Backend.ServiceModel
{
    using ProtoBuf;
    using System.Runtime.Serialization;

    [DataContract]
    [ProtoContract]
    public class ChannelIndexer
    {
        [DataMember]
        [ProtoMember(1)]
        public string Name { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string DisplayName { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public string IndexableName { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public string Country { get; set; }
    }
}
