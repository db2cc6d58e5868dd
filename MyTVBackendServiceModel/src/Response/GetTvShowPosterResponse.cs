/*
 * Response that holds one poster URL for a TV show, under protobuf tag 1.
 */
using ProtoBuf;
using System.Runtime.Serialization;

namespace MyTV.Backend.ServiceModel.Response
{
    [ProtoContract]
    [DataContract]
    public class GetTvShowPosterResponse
    {
        [ProtoMember(1)]
        [DataMember]
        public string PosterUrl { get; set; }
    }
}
