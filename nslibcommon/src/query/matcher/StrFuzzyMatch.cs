/*
 * Decides whether a string matches Part either by regular expression, when IsRegex is set, or by
 * prefix, suffix and substring tests, where any enabled test that succeeds gives true. The flags
 * are bytes where nonzero means on, and with CaseSensitive zero both strings are lowercased before
 * comparing.
 */
using System;

namespace ns.lib.common.query.matcher
{
    public class StrFuzzyMatch : IMatcher_T<string>
    {
        /// <summary>
        /// Bounds each regular-expression match so that a slow pattern produces false after one
        /// second instead of blocking.
        /// </summary>
        private static readonly TimeSpan RegexMatchTimeout = TimeSpan.FromSeconds(1);

        public string? Part { get; set; }
        /// <summary>
        /// 0: false 1: true
        /// </summary>
        public Byte StartWith { get; set; }
        /// <summary>
        /// Same 0/1 convention as StartWith; every nonzero value enables the mode.
        /// </summary>
        public Byte EndWith { get; set; }
        public Byte Contains { get; set; }
        public Byte CaseSensitive { get; set; }
        public Byte IsRegex { get; set; }

        public StrFuzzyMatch()
        {
        }

        public StrFuzzyMatch(string part, bool startWith, bool endWith, bool contains, bool regex, bool caseSensitive)
        {
            Part = part;
            StartWith = Convert.ToByte(startWith ? 1 : 0);
            EndWith = Convert.ToByte(endWith ? 1 : 0);
            Contains = Convert.ToByte(contains ? 1 : 0);
            IsRegex = Convert.ToByte(regex ? 1 : 0);
            CaseSensitive = Convert.ToByte(caseSensitive ? 1 : 0);

        }

        public bool IsLegal()
        {
            return Part != null;
        }

        public bool IsMatch(string t)
        {
            bool matched = false;
            string tToCompare = null;
            string partToCompare = null;

            if (IsRegex > 0) {
                try
                {
                    // In this branch Part is used as a pattern with RegexOptions.None, so the
                    // CaseSensitive flag and the other mode flags have no effect.
                    return System.Text.RegularExpressions.Regex.IsMatch(t, Part, System.Text.RegularExpressions.RegexOptions.None, RegexMatchTimeout);
                }
                catch (System.Text.RegularExpressions.RegexMatchTimeoutException)
                {
                    return false;
                }
            }

            // Lowercased copies are made only for case-insensitive matching; the case-sensitive
            // branches below read t and Part directly.
            if (CaseSensitive == 0) {
                tToCompare = t.ToLower();
                partToCompare = Part.ToLower();
            }

            // For example, with Part "ab", t "xAB" and StartWith and EndWith on, case-insensitive:
            // the prefix test fails and the suffix test passes, so the result is true.
            if (StartWith > 0)
            {
                matched = CaseSensitive > 0 ? t.StartsWith(Part) : tToCompare.StartsWith(partToCompare);
                if (matched) {
                    return true;
                }
            }

            if (EndWith > 0)
            {
                matched = CaseSensitive > 0 ? t.EndsWith(Part) : tToCompare.EndsWith(partToCompare);
                if (matched){
                    return true;
                }
            }

            if (Contains > 0)
            {
                matched = CaseSensitive > 0 ? t.Contains(Part) : tToCompare.Contains(partToCompare);
                if (matched){
                    return matched;
                }
            }
            // Reached when no enabled mode matched, or when no mode is enabled at all.
            return false;
        }
    }
}
