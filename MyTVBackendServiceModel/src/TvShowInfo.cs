/*
 * Holds detailed information about a TV show in serializable form, including lists of similar and
 * recommended shows that are themselves TvShowInfo objects, so the data nests recursively.
 * Protobuf tags run from 1 to 17 in declaration order.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MyTV.Backend.ServiceModel
{
    [ProtoContract]
    [DataContract]
    public class TvShowInfo
    {
        /// <summary>
        /// Id has neither ProtoMember nor DataMember, so both serializers skip it and its value is
        /// lost on a round trip.
        /// </summary>
        public int Id { get; set; }

        [ProtoMember(1)]
        [DataMember]
        public string[] OriginCountries { get; set; }

        [ProtoMember(2)]
        [DataMember]
        public string OriginalName { get; set; }

        [ProtoMember(3)]
        [DataMember]
        public string Overview { get; set; }

        [ProtoMember(4)]
        [DataMember]
        public double Popularity { get; set; }

        [ProtoMember(5)]
        [DataMember]
        public int NumberOfSeasons { get; set; }

        [ProtoMember(6)]
        [DataMember]
        public string Status { get; set; }

        [ProtoMember(7)]
        [DataMember]
        public string Name { get; set; }

        [ProtoMember(8)]
        [DataMember]
        public string[] Genres { get; set; }

        [ProtoMember(9)]
        [DataMember]
        public double VoteAverage { get; set; }

        [ProtoMember(10)]
        [DataMember]
        public int VoteCount { get; set; }

        [ProtoMember(11)]
        [DataMember]
        public string[] ImageUrls { get; set; }

        [ProtoMember(12)]
        [DataMember]
        public string[] VideoUrls { get; set; }

        [ProtoMember(13)]
        [DataMember]
        public string[] BackdropUrls { get; set; }

        /// <summary>
        /// Nullable, so a missing first air date stays null rather than becoming DateTime.MinValue.
        /// </summary>
        [ProtoMember(14)]
        [DataMember]
        public DateTime? FirstAirDate { get; set; }

        /// <summary>
        /// Each nested show may carry its own Similar and Recommendations lists, which are written
        /// recursively as sub-messages.
        /// </summary>
        [ProtoMember(15)]
        [DataMember]
        public List<TvShowInfo> Similar { get; set; }

        [ProtoMember(16)]
        [DataMember]
        public List<TvShowInfo> Recommendations { get; set; }

        [ProtoMember(17)]
        [DataMember]
        public string OriginalLanguage { get; set; }
    }
}
