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
        private static readonly Regex RegexExtractor = new Regex(
            @"^(?<name>.*?)[\s._\-:|]*\b(?:S(?<season>\d{1,3})[\s._-]*E(?<episode>\d{1,4})|(?<season>\d{1,2})x(?<episode>\d{1,3}))\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly char[] NameSeparators = { ' ', '.', '_', '-', ':', '|' };

        /// <summary>
        /// "Name S01E02" or "Name 1x02" gives the series name with its season and episode; any
        /// other title is no episode, with season and episode at -1.
        /// </summary>
        public Serie Parse(string title)
        {
            var match = RegexExtractor.Match(title ?? string.Empty);

            if (!match.Success)
                return new Serie { Name = title?.Trim(), Season = -1, Episode = -1 };

            return new Serie
            {
                Name = match.Groups["name"].Value.Trim(NameSeparators),
                Season = int.Parse(match.Groups["season"].Value),
                Episode = int.Parse(match.Groups["episode"].Value)
            };
        }
    }
}
