/*
 * Response that returns only a ticket identifier string, under protobuf tag 1.
 */
using ProtoBuf;
using System.Runtime.Serialization;

namespace MyTV.Backend.ServiceModel.Response
{
    [ProtoContract]
    [DataContract]
    public class M3UParseResponse
    {
        [ProtoMember(1)]
        [DataMember]
        public string TicketId { get; set; }
    }
}
