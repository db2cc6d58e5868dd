/*
 * Holds a country's code, name and display name as strings, serialized by data contract and
 * protobuf under tags 1 to 3.
 */
using ProtoBuf;
using System.Runtime.Serialization;

namespace MyTV.Backend.ServiceModel
{
    [DataContract]
    [ProtoContract]
    public class Country
    {
        [DataMember]
        [ProtoMember(1)]
        public string Code { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string Name { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public string DisplayName { get; set; }
    }
}
