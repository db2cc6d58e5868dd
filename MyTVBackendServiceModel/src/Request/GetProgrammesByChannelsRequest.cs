/*
 * Same time-window query as the single-channel request, but over a sequence of channel names;
 * Channels is required while EndDate may stay null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace MyTV.Backend.ServiceModel.Request
{
    [ProtoContract]
    [DataContract]
    public class GetProgrammesByChannelsRequest
    {
        [Required]
        [ProtoMember(1)]
        [DataMember]
        public DateTime StartDate { get; set; }

        [ProtoMember(2)]
        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Serialized as a repeated protobuf field under tag 3.
        /// </summary>
        [Required]
        [ProtoMember(3)]
        [DataMember]
        public IEnumerable<string> Channels { get; set; }
    }
}
