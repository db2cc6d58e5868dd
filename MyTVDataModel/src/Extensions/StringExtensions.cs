/*
 * Holds a case-sensitive pattern capturing season and episode digits, as in "S02E05".
 */
using System.Text.RegularExpressions;

namespace MyTV.DataModel.Extensions
{
    internal static class StringExtensions
    {
        private static readonly Regex VodRegex = new Regex(@"(?:S(?<season>\d+))(?:E(?<episode>\d+))");
    }
}
