using System.Collections.Generic;
using System.IO;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser.Contracts
{
    /// <summary>
    /// Reads a CrossEPG sources file: one entry a source, with its channels and programmes URLs.
    /// </summary>
    public interface ICrossEpgSourceParser : IParser<Stream, IEnumerable<XmlCrossEpgEntry>>
    {
    }
}
