/*
 * Names a series together with integer season and episode numbers.
 */
using ProtoBuf;
using System.Runtime.Serialization;

namespace MyTV.Backend.ServiceModel
{
    [ProtoContract]
    [DataContract]
    public class Serie
    {
        [ProtoMember(1)]
        [DataMember]
        public string Name { get; set; }

        [ProtoMember(2)]
        [DataMember]
        public int Season { get; set; }

        [ProtoMember(3)]
        [DataMember]
        public int Episode { get; set; }

        /// <summary>
        /// True only when Season and Episode are both -1 or neither is, so Season 2 with Episode -1
        /// gives false; it has no attributes, so it is not serialized.
        /// </summary>
        public bool IsValid => (Season == -1 && Episode == -1) || (Season != -1 && Episode != -1);
    }
}
