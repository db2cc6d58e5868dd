/*
 * Splits a raw media name into title, year, season and episode with two regexes. The title is cut
 * at whichever of the year or the episode starts first.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using MyTV.Backend.Parser.Contracts;
using MyTV.Backend.ServiceModel;

namespace MyTV.Backend.Parser
{
    public partial class NameParser : INameParser
    {
        /// <summary>
        /// Matches a year from 1900 to 2099, with an optional bracket on either side.
        /// </summary>
        private static readonly Regex YearExtractor = new Regex(@"[\(\[]?\b(?<year>(?:19|20)\d{2})\b[\)\]]?", RegexOptions.Compiled);
        private static readonly Regex EpisodeExtractor = new Regex(
            @"\b(?:S(?<season>\d{1,3})[\s._-]*E(?<episode>\d{1,4})|(?<season>\d{1,2})x(?<episode>\d{1,3}))\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly char[] TitleSeparators = { ' ', '-', ':', '|', '(', '[' };

        /// <summary>
        /// The title is what stands before the year ("Movie (1999)", "Movie.1999") or the episode
        /// ("Show S01E02", "Show 1x02"), with dots and underscores as spaces. A year at the very
        /// start belongs to the title ("2012 (2009)").
        /// </summary>
        public NameResult Parse(string name)
        {
            var result = new NameResult();
            var text = (name ?? string.Empty).Replace('.', ' ').Replace('_', ' ');
            var end = text.Length;

            // A match at index 0 is skipped, and the last remaining match wins. For "2012 (2009)"
            // the year is 2009, and the cut at index 5 leaves "2012" as the title.
            var year = YearExtractor.Matches(text).Where(m => m.Index > 0).LastOrDefault();
            if (year != null)
            {
                result.Year = year.Groups["year"].Value;
                end = Math.Min(end, year.Index);
            }

            var episode = EpisodeExtractor.Match(text);
            if (episode.Success)
            {
                // Parsing and reprinting drops leading zeros, so "S01E02" gives "1" and "2".
                result.Season = int.Parse(episode.Groups["season"].Value).ToString();
                result.Episode = int.Parse(episode.Groups["episode"].Value).ToString();
                end = Math.Min(end, episode.Index);
            }

            // For "Movie (1999)" the cut at index 6 gives "Movie ". Spaces are collapsed and
            // trailing separators trimmed, leaving "Movie".
            result.Title = Regex.Replace(text.Substring(0, end), @"\s+", " ").Trim(TitleSeparators);
            return result;
        }
    }
}
