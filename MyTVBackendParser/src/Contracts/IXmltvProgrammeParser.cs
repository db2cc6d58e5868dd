/*
 * Parses XMLTV programmes from a stream, or from an XmlReader that another parser has already
 * moved forward.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using MyTV.Backend.DataModel;

namespace MyTV.Backend.Parser.Contracts
{
    public interface IXmltvProgrammeParser : IParser<Stream, IEnumerable<DbProgramme>>
    {
        Task<IEnumerable<DbProgramme>> ParseAsync(XmlReader reader, CancellationToken token = default);
    }
}
