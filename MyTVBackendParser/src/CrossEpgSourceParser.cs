using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using MyTV.Backend.DataModel;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser
{
    public partial class CrossEpgSourceParser : ICrossEpgSourceParser
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(XmlCrossEpgSources));

        /// <summary>
        /// Reads a CrossEPG sources.xml: each source element gives its vendor, channels URL,
        /// description and programmes URL.
        /// </summary>
        public Task<IEnumerable<XmlCrossEpgEntry>> ParseAsync(Stream input, CancellationToken token = default)
        {
            var sources = (XmlCrossEpgSources)Serializer.Deserialize(input);
            return Task.FromResult<IEnumerable<XmlCrossEpgEntry>>(sources.Sources ?? Array.Empty<XmlCrossEpgEntry>());
        }
    }
}
