/*
 * Query for movie details in which only Name is required, while Language, Year, Season and Episode
 * stay null when the client omits them.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace MyTV.Backend.ServiceModel.Request
{
    [ProtoContract]
    [DataContract]
    public class GetMovieInfoRequest
    {
        [Required]
        [ProtoMember(1)]
        [DataMember]
        public string Name { get; set; }

        [ProtoMember(2)]
        [DataMember]
        public string Language { get; set; }

        /// <summary>
        /// Year is nullable, so an omitted year stays null instead of becoming 0.
        /// </summary>
        [ProtoMember(3)]
        [DataMember]
        public int? Year { get; set; }

        [ProtoMember(4)]
        [DataMember]
        public string Season { get; set; }

        [ProtoMember(5)]
        [DataMember]
        public string Episode { get; set; }
    }
}
