/*
 * Query for TV show details with the same members and tags as the movie request, where only Name
 * is required.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace MyTV.Backend.ServiceModel.Request
{
    [ProtoContract]
    [DataContract]
    public class GetTvShowInfoRequest
    {
        [Required]
        [ProtoMember(1)]
        [DataMember]
        public string Name { get; set; }

        [ProtoMember(2)]
        [DataMember]
        public string Language { get; set; }

        [ProtoMember(3)]
        [DataMember]
        public int? Year { get; set; }

        /// <summary>
        /// Season and Episode travel as strings here, unlike the integers in Serie.
        /// </summary>
        [ProtoMember(4)]
        [DataMember]
        public string Season { get; set; }

        [ProtoMember(5)]
        [DataMember]
        public string Episode { get; set; }
    }
}
