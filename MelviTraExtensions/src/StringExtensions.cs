using System;

namespace MelviTra.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Ordinal comparison ignoring case; two nulls are equal.
        /// </summary>
        public static bool EqualsIgnoreCase(this string value, string other) =>
            string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
    }
}
