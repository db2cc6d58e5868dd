/*
 * Holds twenty-one string fields for data contract serialization only; unlike the other types here
 * it has no ProtoContract or ProtoMember attributes. Every value stays text, including Season,
 * Episode and Year, so callers must parse them before doing arithmetic.
 */
namespace MyTV.Backend.ServiceModel
{
    using ProtoBuf;
    using System.Runtime.Serialization;

    [DataContract]
    public class NameResult
    {
        /// <summary>
        /// With no Order set, DataContractSerializer writes members alphabetically by name; the
        /// declarations already follow that order, and renaming a member changes both its element
        /// name and its position in the output.
        /// </summary>
        [DataMember]
        public string Audio { get; set; }

        [DataMember]
        public string Codec { get; set; }
        
        [DataMember]
        public string Container { get; set; }

        [DataMember]
        public string Episode { get; set; }

        [DataMember]
        public string EpisodeName { get; set; }

        [DataMember]
        public string Excess { get; set; }

        [DataMember]
        public string Extended { get; set; }

        [DataMember]
        public string Garbage { get; set; }

        [DataMember]
        public string Group { get; set; }

        [DataMember]
        public string Hardcoded { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string Proper { get; set; }

        [DataMember]
        public string Quality { get; set; }

        [DataMember]
        public string Region { get; set; }

        [DataMember]
        public string Repack { get; set; }

        [DataMember]
        public string Resolution { get; set; }

        [DataMember]
        public string Season { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Website { get; set; }

        [DataMember]
        public string Widescreen { get; set; }

        [DataMember]
        public string Year { get; set; }
    }
}
