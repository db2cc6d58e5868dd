using System.Text.RegularExpressions;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser
{
    public partial class SerieParser : ISerieParser
    {
        /// <summary>
        /// Static readonly, so it is built once and reused for every title parsed.
        /// </summary>
        private static readonly Regex RegexExtractor;
    }
}
