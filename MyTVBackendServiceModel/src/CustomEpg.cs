/*
 * Holds a URL with an optional refresh rate, file type and compression flag, serialized under
 * protobuf tags 1 to 4.
 */
namespace MyTV.Backend.ServiceModel
{
    using MyTV.Backend.Enums;
    using ProtoBuf;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    [ProtoContract]
    public class CustomEpg
    {
        [DataMember]
        [ProtoMember(1)]
        public string Url { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public CustomEpgRefreshRate? RefreshRate { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public CustomEpgFileType? FileType { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public bool? IsCompressed { get; set; }

        /// <summary>
        /// IsValid, LastExecutionDate and ExecutionTime carry no DataMember or ProtoMember, so they
        /// exist only in memory and come back unset after a round trip.
        /// </summary>
        [IgnoreDataMember]
        public bool IsValid { get; set; }

        [IgnoreDataMember]
        public DateTime? LastExecutionDate { get; set; }

        [IgnoreDataMember]
        public TimeSpan? ExecutionTime { get; set; }
    }
}
