using System.Text;

namespace Lantaro.MyChild.Utils
{
    /// <summary>
    /// Fuzzy matching of a typed pattern against a name, in the way of an editor's "go to
    /// anything": every pattern character must appear in the name in order, ignoring case.
    /// </summary>
    public static class SublimeSearch
    {
        private const int MatchBonus = 10;
        private const int AdjacentBonus = 15;
        private const int WordStartBonus = 30;
        private const int FirstLetterBonus = 15;
        private const int LeadingLetterPenalty = -5;
        private const int MaxLeadingLetterPenalty = -15;
        private const int UnmatchedLetterPenalty = -1;

        /// <summary>
        /// True when every character of the pattern is found in the name in order. The score is
        /// higher for matches that are adjacent, at word starts (after a separator or at an upper
        /// case letter) or at the very start, and lower for characters left over. The formatted
        /// name shows the matched characters in bold.
        /// </summary>
        public static bool fuzzy_match(string pattern, string str, out int score, out string formatted)
        {
            score = 0;
            formatted = str ?? string.Empty;
            if (string.IsNullOrEmpty(str))
            {
                return string.IsNullOrEmpty(pattern);
            }
            if (pattern == null)
            {
                pattern = string.Empty;
            }

            var builder = new StringBuilder();
            int patternIndex = 0;
            int previousMatch = -2;
            int firstMatch = -1;
            int matched = 0;

            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                bool isMatch = patternIndex < pattern.Length && char.ToLowerInvariant(pattern[patternIndex]) == char.ToLowerInvariant(c);
                if (!isMatch)
                {
                    builder.Append(c);
                    continue;
                }

                int bonus = MatchBonus;
                if (previousMatch == i - 1)
                {
                    bonus += AdjacentBonus;
                }
                if (i == 0)
                {
                    bonus += FirstLetterBonus;
                }
                else
                {
                    char before = str[i - 1];
                    if (before == '_' || before == ' ' || before == '/' || before == '.' || before == '-' || (char.IsLower(before) && char.IsUpper(c)))
                    {
                        bonus += WordStartBonus;
                    }
                }
                if (firstMatch < 0)
                {
                    firstMatch = i;
                }

                score += bonus;
                previousMatch = i;
                patternIndex++;
                matched++;
                builder.Append("<b>").Append(c).Append("</b>");
            }

            int leading = firstMatch < 0 ? 0 : firstMatch;
            int leadingPenalty = LeadingLetterPenalty * leading;
            score += leadingPenalty < MaxLeadingLetterPenalty ? MaxLeadingLetterPenalty : leadingPenalty;
            score += UnmatchedLetterPenalty * (str.Length - matched);

            formatted = builder.ToString();
            return patternIndex == pattern.Length;
        }
    }
}
