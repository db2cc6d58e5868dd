/*
 * Carries the settings for registering a custom EPG source, and DataAnnotations validation rejects
 * a request that lacks any of its four members.
 */
using MyTV.Backend.Enums;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace MyTV.Backend.ServiceModel.Request
{
    [ProtoContract]
    [DataContract]
    public class AddCustomEpgRequest
    {
        [Required]
        [Url]
        [ProtoMember(1)]
        [DataMember]
        public string Url { get; set; }
        /// <summary>
        /// These members are nullable so that Required can fail when a client omits them, because a
        /// plain enum or bool would silently take its default.
        /// </summary>
        [Required]
        [ProtoMember(2)]
        [DataMember]
        public CustomEpgRefreshRate? RefreshRate { get; set; }
        [Required]
        [ProtoMember(3)]
        [DataMember]
        public CustomEpgFileType? FileType { get; set; }
        [Required]
        [ProtoMember(4)]
        [DataMember]
        public bool? IsCompressed { get; set; }
    }
}
