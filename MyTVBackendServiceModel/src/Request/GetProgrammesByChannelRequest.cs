/*
 * Asks for the programmes of a single named channel in a time window that begins at StartDate,
 * where only EndDate may be omitted.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace MyTV.Backend.ServiceModel.Request
{
    [ProtoContract]
    [DataContract]
    public class GetProgrammesByChannelRequest
    {
        [Required]
        [ProtoMember(1)]
        [DataMember]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Nullable, so an absent end date stays null.
        /// </summary>
        [ProtoMember(2)]
        [DataMember]
        public DateTime? EndDate { get; set; }

        [Required]
        [ProtoMember(3)]
        [DataMember]
        public string Channel { get; set; }
    }
}
