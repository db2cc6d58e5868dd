/*
 * Describes one programme entry as a data contract that can travel as protobuf, using the numbered
 * tags, or through a DataContract serializer, which keys each member by its property name.
 */
using ProtoBuf;
using System;
using System.Runtime.Serialization;

namespace MyTV.Backend.ServiceModel
{
    [ProtoContract]
    [DataContract]
    public class Programme
    {
        /// <summary>
        /// Tags 1 to 8 identify the fields on the wire, so renumbering one breaks reading data
        /// written with the old tags.
        /// </summary>
        [ProtoMember(1)]
        [DataMember]
        public string IndexableName { get; set; }
        [ProtoMember(2)]
        [DataMember]
        public string Title { get; set; }
        [ProtoMember(3)]
        [DataMember]
        public string Subtitle { get; set; }
        [ProtoMember(4)]
        [DataMember]
        public string Summary { get; set; }

        [ProtoMember(5)]
        [DataMember]
        public string Language { get; set; }
        [ProtoMember(6)]
        [DataMember]
        public DateTime StartDate { get; set; }
        [ProtoMember(7)]
        [DataMember]
        public DateTime EndDate { get; set; }
        [ProtoMember(8)]
        [DataMember]
        public string Thumbnail { get; set; }
    }
}
