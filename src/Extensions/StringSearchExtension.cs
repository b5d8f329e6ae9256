/*
 * String helpers that return a fallback instead of throwing: one extracts the trimmed text between
 * two markers, the other applies a regex replacement.
 */
namespace TalnoNor.Extensions
{
    using System;
    using System.Text.RegularExpressions;

    public static class StringSearchExtension
    {
        public static string SearchStringBetweenTwoCharacters(this string input, string left, string right)
        {
            try
            {
                int leftStringIndex = input.IndexOf(left);
                if (leftStringIndex == -1) return string.Empty;
                // The search for the right marker starts after the left one. So for "a[ b ]c" with
                // "[" and "]", the substring is " b " and the result after trimming is "b".
                leftStringIndex += left.Length;
                int rightStringIndex = input.IndexOf(right, leftStringIndex);
                if (rightStringIndex == -1) return string.Empty;
                return input.Substring(leftStringIndex, rightStringIndex - leftStringIndex).Trim();
            }
            catch
            {

            }
            // Reached only after an exception was caught, for example when the input or a marker
            // is null.
            return string.Empty;
        }

        public static string ReplaceByRegexPattern(this string data, string pattern, string replacement)
        {
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            try
            {
                return Regex.Replace(data, pattern, replacement);
            }
            catch (Exception ex)
            {
                // If Regex.Replace throws, for example on an invalid pattern, the input comes back
                // unchanged.
                return data;
            }
        }

    }
}
