using System;
using System.Collections.Generic;
using System.Linq;

namespace GalsaLin.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Drops the last distToEnd characters
        /// </summary>
        public static string Shorten(this string text, int distToEnd)
        {
            // A null text stays null. A count at least as long as the text gives an empty string.
            // A negative count makes Substring throw. Example: "a, b, " with 2 gives "a, b".
            if (text == null) return null;
            return distToEnd >= text.Length ? string.Empty : text.Substring(0, text.Length - distToEnd);
        }

        /// <summary>
        /// A substring that never throws: positions outside the text are cut to it; a length of 0 means "to the end"
        /// </summary>
        public static string SaveSubString(this string text, int start, int length)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            // Start is clamped to 0..Length, so "abcdef" with start 4 and length 5 gives "ef".
            start = Math.Max(0, Math.Min(start, text.Length));
            int available = text.Length - start;
            // A length of zero or less, or one that runs past the end, means the rest of the text.
            return text.Substring(start, length <= 0 || length > available ? available : length);
        }

        /// <summary>
        /// "Last, First" becomes "First Last"; names without a comma stay as they are
        /// </summary>
        public static string FormatPersonName(this string name)
        {
            if (name == null) return null;
            int comma = name.IndexOf(',');
            if (comma < 0) return name.Trim();
            // The text is split at the first comma only. "Doe, John" gives "John Doe" and "A, B,
            // C" gives "B, C A".
            return (name.Substring(comma + 1).Trim() + " " + name.Substring(0, comma).Trim()).Trim();
        }

        public static bool ContainsCaseInsensitive(this string text, string value)
        {
            // A null on either side gives false. An empty value is found in any non-null text.
            return text != null && value != null && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The number of insertions, deletions, substitutions and transpositions of adjacent characters that turn one text into the other
        /// </summary>
        public static int DamerauLevenshteinDistance(this string one, string two)
        {
            // Null counts as empty, so the distance to null is the other text's length.
            one = one ?? string.Empty;
            two = two ?? string.Empty;
            // d[i, j] holds the distance between the first i characters of one and the first j
            // characters of two.
            int[,] d = new int[one.Length + 1, two.Length + 1];
            for (int i = 0; i <= one.Length; i++) d[i, 0] = i;
            for (int j = 0; j <= two.Length; j++) d[0, j] = j;

            for (int i = 1; i <= one.Length; i++)
                for (int j = 1; j <= two.Length; j++)
                {
                    int cost = one[i - 1] == two[j - 1] ? 0 : 1;
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
                    // Swapping two neighbouring characters counts as one edit, so "ab" and "ba"
                    // are 1 apart instead of 2.
                    if (i > 1 && j > 1 && one[i - 1] == two[j - 2] && one[i - 2] == two[j - 1])
                        d[i, j] = Math.Min(d[i, j], d[i - 2, j - 2] + 1);
                }

            return d[one.Length, two.Length];
        }

        public static string ToDisplay(this IEnumerable<string> items, string separator)
        {
            // A null sequence gives an empty string.
            return items == null ? string.Empty : string.Join(separator, items);
        }

        /// <summary>
        /// True when at least one item of the one collection is equal to an item of the other
        /// </summary>
        public static bool ContainEqualItems<T>(this IEnumerable<T> one, IEnumerable<T> two)
        {
            // Uses the default equality of T. A null collection on either side gives false.
            return one != null && two != null && one.Any(x => two.Contains(x));
        }
    }
}
