/*
 * Holds a film's identifiers, titles, overview, popularity, runtime, status, genres, vote figures
 * and arrays of image, video and backdrop URLs, serialized by data contract and protobuf under
 * tags 1 to 13.
 */
namespace MyTV.Backend.ServiceModel
{
   using ProtoBuf;
   using System.Runtime.Serialization;

    [DataContract]
    [ProtoContract]
    public class MovieInfo
    {
        /// <summary>
        /// Id has neither DataMember nor ProtoMember, so neither serializer writes or reads it;
        /// after deserialization it stays at its default of 0.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Protobuf tag numbers identify fields on the wire, so renumbering or reusing them breaks
        /// reading data stored earlier.
        /// </summary>
        [DataMember]
        [ProtoMember(1)]
        public string ImdbId { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string OriginalTitle { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public string Overview { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public double Popularity { get; set; }

        [DataMember]
        [ProtoMember(5)]
        public int? Runtime { get; set; }

        [DataMember]
        [ProtoMember(6)]
        public string Status { get; set; }

        [DataMember]
        [ProtoMember(7)]
        public string Title { get; set; }

        [DataMember]
        [ProtoMember(8)]
        public string[] Genres { get; set; }
        
        [DataMember]
        [ProtoMember(9)]
        public double VoteAverage { get; set; }

        [DataMember]
        [ProtoMember(10)]
        public int VoteCount { get; set; }

        [DataMember]
        [ProtoMember(11)]
        public string[] ImageUrls { get; set; }
        
        [DataMember]
        [ProtoMember(12)]
        public string[] VideoUrls { get; set; }
        
        [DataMember]
        [ProtoMember(13)]
        public string[] BackdropUrls { get; set; }
    }
}
