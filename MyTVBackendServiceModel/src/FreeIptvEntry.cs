/*
 * Pairs a country with a playlist name for serialization; LocalPath is marked ignored and has no
 * protobuf tag, so it is never serialized.
 */
using ProtoBuf;
using System.Runtime.Serialization;

namespace MyTV.Backend.ServiceModel
{
    [DataContract]
    [ProtoContract]
    public class FreeIptvEntry
    {
        [DataMember]
        [ProtoMember(1)]
        public string Country { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string PlaylistName { get; set; }

        [IgnoreDataMember]
        public string LocalPath { get; set; }
    }
}
