using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace PrineVo
{
    /// <summary>
    /// Culture-aware text utilities (case/accent-insensitive comparisons).
    /// </summary>
    public static class VnText
    {
        /// <summary>
        /// Case-insensitive + accent-insensitive + width-insensitive + kana-type-insensitive comparison options.
        /// </summary>
        public const CompareOptions Options = CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;

        /// <summary>
        /// The invariant culture keeps matching the same on every user locale. With IgnoreNonSpace,
        /// "Hà" matches "ha".
        /// </summary>
        private static readonly CompareInfo Invariant = CultureInfo.InvariantCulture.CompareInfo;

        /// <summary>
        /// Returns index of <paramref name="token"/> in <paramref name="text"/> starting at <paramref name="startIndex"/>;
        /// -1 if not found. Case/accent/width/kana insensitive.
        /// </summary>
        public static int IndexOf(string text, string token, int startIndex = 0)
        {
            // A start past the end returns -1 instead of throwing, and a negative start is clamped
            // to 0. An empty token also gives -1 here.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(token) || startIndex >= text.Length)
            {
                return -1;
            }

            return Invariant.IndexOf(text, token, Math.Max(0, startIndex), Options);
        }

        /// <summary>
        /// Does <paramref name="text"/> contain <paramref name="token"/>?
        /// </summary>
        public static bool Contains(string text, string token)
        {
            // Checked before IndexOf because IndexOf returns -1 for an empty token. Here an empty
            // or null token matches any text, even null.
            if (string.IsNullOrEmpty(token))
            {
                return true;
            }

            return IndexOf(text, token) >= 0;
        }

        /// <summary>
        /// Does <paramref name="text"/> start with <paramref name="token"/>?
        /// </summary>
        public static bool StartsWith(string text, string token)
        {
            // Empty text never matches, even against an empty token. A null token is treated as
            // empty.
            return !string.IsNullOrEmpty(text) && Invariant.IsPrefix(text, token ?? string.Empty, Options);
        }

        /// <summary>
        /// Does <paramref name="text"/> end with <paramref name="token"/>?
        /// </summary>
        public static bool EndsWith(string text, string token)
        {
            return !string.IsNullOrEmpty(text) && Invariant.IsSuffix(text, token ?? string.Empty, Options);
        }

        /// <summary>
        /// Are two strings equal ignoring case/accent/width/kana?
        /// </summary>
        public static bool TextEquals(string a, string b)
        {
            // Null and empty compare as equal.
            return Invariant.Compare(a ?? string.Empty, b ?? string.Empty, Options) == 0;
        }

        // ---- Typed row-value matching ----

        /// <summary>
        /// Compare a DataRow column value against a search token,
        /// ignoring case, accents, width and kana type.
        /// </summary>
        public static bool Matches(object value, string token, VnTextOperator op)
        {
            if (value == null || value == DBNull.Value)
            {
                // A null or DBNull value contains nothing, so only NotContains succeeds.
                return op == VnTextOperator.NotContains;
            }

            // Non-string values are formatted with the current culture, so numbers and dates match
            // the way the user's locale writes them.
            string text = value as string ?? Convert.ToString(value, CultureInfo.CurrentCulture);

            switch (op)
            {
                case VnTextOperator.NotContains:
                    return !Contains(text, token);
                case VnTextOperator.StartsWith:
                    return StartsWith(text, token);
                case VnTextOperator.EndsWith:
                    return EndsWith(text, token);
                // Any other operator falls back to Contains.
                default:
                    return Contains(text, token);
            }
        }

        /// <summary>
        /// Split search text by '*'/'%' wildcards. "ABC*X" → ["ABC","X"]. Empty tokens are dropped.
        /// </summary>
        public static List<string> SearchTokens(string text)
        {
            // Unlike BuildFilterQuery, each token is trimmed and empty tokens are dropped: " a** b
            // " gives ["a","b"].
            return (text ?? string.Empty)
                .Trim()
                .Replace("%", "*")
                .Split('*')
                .Select(t => t.Trim())
                .Where(t => t.Length > 0)
                .ToList();
        }
    }
}
