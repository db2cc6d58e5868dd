/*
 * Root sources element whose repeated source children fill Sources directly, with no wrapping
 * array element.
 */
using System.Xml.Serialization;

namespace MyTV.Backend.ServiceModel
{
    [XmlRoot("sources")]
    public class XmlCrossEpgSources
    {
        [XmlElement("source")]
        public XmlCrossEpgEntry[] Sources { get; set; }
    }
}
