using System.Linq;
using MyTV.Backend.Enums;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser
{
    public partial class M3UParser : IM3UParser
    {
        private const string TagExtM3U = "#EXTM3U";
        private const string TagExtInf = "#EXTINF:";
        private const string TagSectionA = "-";
        /// <summary>
        /// Repeats "- " three times, giving "- - - " with a trailing space.
        /// </summary>
        private static readonly string TagSectionMultiA = string.Concat(Enumerable.Repeat($"{TagSectionA} ", 3));
        private const string TagSectionB = "#";
        /// <summary>
        /// Only the first character of the tag is used, repeated four times: "####".
        /// </summary>
        private static readonly string TagSectionMultiB = new string(TagSectionB[0], 4);
        private const string TagSectionC = "@";
        private static readonly string TagSectionMultiC = new string(TagSectionC[0], 6);
        private const string TagSectionD = "=";
        private static readonly string TagSectionMultiD = new string(TagSectionD[0], 6);
        private const string TagSectionE = "+";
        /// <summary>
        /// Three copies of the first character of the tag: "+++".
        /// </summary>
        private static readonly string TagSectionMultiE = new string(TagSectionE[0], 3);
        private const string TagSectionF = "- ;";
        /// <summary>
        /// The three-character "- ;" is repeated three times, giving "- ;- ;- ;" (nine characters).
        /// </summary>
        private static readonly string TagSectionMultiF = string.Concat(Enumerable.Repeat(TagSectionF, 3));
        private const string TagSectionG = "*";
        private static readonly string TagSectionMultiG = new string(TagSectionG[0], 5);
        private const string TagSectionUnnamed = "Unnamed";

        public M3UType M3UType { get; }
    }
}
