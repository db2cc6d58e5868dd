/*
 * Maps one source element for XmlSerializer: type and channels are read as attributes, and
 * description and url as child elements.
 */
using System.Xml.Serialization;

namespace MyTV.Backend.ServiceModel
{
    public class XmlCrossEpgEntry
    {
        [XmlAttribute("type")]
        public string Vendor { get; set; }

        [XmlAttribute("channels")]
        public string ChannelsUrl { get; set; }

        [XmlElement("description")]
        public string Description { get; set; }

        [XmlElement("url")]
        public string ProgrammesUrl { get; set; }
    }
}
