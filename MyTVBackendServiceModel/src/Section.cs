/*
 * Groups channels into a named section, with Order carried as an integer value and Channels
 * serialized as a repeated field under tag 3.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace MyTV.Backend.ServiceModel
{
    [ProtoContract]
    [DataContract]
    public class Section
    {
        [ProtoMember(1)]
        [DataMember]
        public int Order { get; set; }
        [ProtoMember(2)]
        [DataMember]
        public string Name { get; set; }
        [ProtoMember(3)]
        [DataMember]
        public List<Channel> Channels { get; set; }
    }
}
