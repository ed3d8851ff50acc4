/*
 * Adds string extension methods for cutting, padding, stripping and comparing text; Controller's
 * date parsing uses Left. Left and Right never throw on a length beyond the string and return null
 * or empty input unchanged. The Cleanup methods remove characters from a set, by default
 * punctuation, control whitespace and the space. Normalize pads with filler and then cuts with
 * Left or Right to get a fixed width.
 */
using System;
using System.Linq;

namespace Helpers
{
    public static class StringExtensions
    {
        #region Enum        
        public enum StringNormalizationPaddingEnum
        {
            PadRight = 0,
            PadLeft = 1
        }
        #endregion
        public const string SpecialCharacters = ",./<>?;:'\"[]{}`~!@#$%^&*()_+-=\\|\f\n\r\t";
        public const string SpecialCharactersAndSpace = ",./<>?;:'\"[]{}`~!@#$%^&*()_+-=\\|\f\n\r\t ";
        public static string Left(this string value, int length)
        {
            if (length < 0) throw new ArgumentException("Length parameter cannot be negative.");
            if (string.IsNullOrEmpty(value)) return value;
            return value.Length <= length ? value : value.Substring(0, length);
        }

        public static string Right(this string value, int length)
        {
            if (length < 0) throw new ArgumentException("Length parameter cannot be negative.");
            if (string.IsNullOrEmpty(value)) return value;
            // Asking for more characters than exist returns the whole string; "ABCDEF".Right(2)
            // gives "EF".
            if (value.Length < length) length = value.Length;
            return value.Substring(value.Length - length, length);
        }

        public static string Cleanup(this string value, string charsToRemove = StringExtensions.SpecialCharactersAndSpace, string replaceWith = "")
        {
            // Every occurrence of each listed character is replaced anywhere in the string; "A-B
            // C".Cleanup() gives "ABC".
            foreach (char item in charsToRemove.ToList())
            {
                value = value.Replace(item.ToString(), replaceWith);
            }
            return value;
        }
        /// <summary>
        /// Removes the trailing characters.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="charsToRemove">The chars to remove.</param>
        /// <param name="replaceWith">The replace with character.</param>
        /// <returns></returns>
        public static string CleanupEnd(this string value, string charsToRemove = StringExtensions.SpecialCharactersAndSpace, string replaceWith = "")
        {
            // Without this check, a replacement that is itself in the set would be matched again
            // on the next pass and the loop would never stop.
            if (!string.IsNullOrEmpty(replaceWith) && charsToRemove.Contains(replaceWith)) throw new InvalidOperationException("replaceWith character cannot be contained in the charsToRemove string.");
            if (string.IsNullOrEmpty(value)) return value;
            if (string.IsNullOrEmpty(charsToRemove)) return value;
            do
            {
                string lastChar = value.Substring(value.Length - 1, 1);
                if (!charsToRemove.Contains(lastChar)) return value;
                // With an empty replaceWith, trailing characters are stripped one by one ("AB.. "
                // becomes "AB", and an all-special string becomes ""); with a non-empty
                // replaceWith only the last character is replaced ("AB.." with "x" gives "AB.x"),
                // because the new last character stops the loop.
                value = value.Substring(0, value.Length - 1) + replaceWith;
            } while (value.Length > 0);
            return value;
        }
        /// <summary>
        /// Cleanups the start.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="charsToRemove">The chars to remove.</param>
        /// <param name="replaceWith">The replace with.</param>
        /// <returns></returns>
        public static string CleanupStart(this string value, string charsToRemove = StringExtensions.SpecialCharactersAndSpace, string replaceWith = "")
        {
            if (!string.IsNullOrEmpty(replaceWith) && charsToRemove.Contains(replaceWith)) throw new InvalidOperationException("replaceWith character cannot be contained in the charsToRemove string.");
            if (string.IsNullOrEmpty(value)) return value;
            if (string.IsNullOrEmpty(charsToRemove)) return value;
            do
            {
                string firstChar = value.Substring(0, 1);
                if (!charsToRemove.Contains(firstChar)) return value;
                // This mirrors CleanupEnd from the left: ".,AB" becomes "AB" with an empty
                // replaceWith, or "x,AB" with "x".
                value = replaceWith + value.Substring(1, value.Length - 1);
            } while (value.Length > 0);
            return value;
        }
        public static string AppendWithDelimiter(this string value, string stringToAppend, string delimiter)
        {
            // The delimiter is added only when both parts are non-empty: "A" with "B" and ","
            // gives "A,B", an empty value gives "B", and an empty stringToAppend gives "A".
            if (string.IsNullOrEmpty(value))
            {
                return stringToAppend;
            }
            else
                return value + (string.IsNullOrEmpty(stringToAppend) ? "" : delimiter) + stringToAppend;
        }
        /// <summary>
        /// Determines whether [is between] [the specified value].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromValue">From value.</param>
        /// <param name="toValue">To value.</param>
        /// <returns>
        ///     <c>true</c> if [is between] [the specified value]; otherwise, <c>false</c>.
        /// </returns>
        public static bool Between(this string value, string fromValue, string toValue)
        {
            // Both bounds are inclusive and use culture-sensitive string.Compare, so
            // "A".Between("A", "C") is true.
            if (string.Compare(value, fromValue) < 0) return false;
            if (string.Compare(value, toValue) > 0) return false;
            return true;
        }
        /// <summary>
        /// Escapes single quotes.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public static string SqlSafe(this string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            // Doubling quotes lets the text sit inside a single-quoted SQL literal: O'Brien
            // becomes O''Brien.
            return s.Replace("'", "''");
        }
        /// <summary>
        /// Normalizes the specified value to the specified length.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="length">The length.</param>
        /// <param name="padding">The padding.</param>
        /// <param name="filler">The filler.</param>
        /// <returns></returns>
        public static string Normalize(this string value, int length, StringNormalizationPaddingEnum padding, char filler)
        {
            // The filler run is as long as the target width, so after concatenation the string is
            // always at least that long.
            var fillerValue = new string(filler, length);
            if (padding.Equals(StringNormalizationPaddingEnum.PadLeft)) // normalize to the left
            {
                var s = fillerValue + value;
                // "42" to width 5 with '0' gives "0000042", and its rightmost 5 characters are
                // "00042"; a value that is too long keeps its rightmost characters ("123456" at
                // width 3 gives "456").
                return s.Right(length);
            }
            else // normalize to the right
            {
                var s = value + fillerValue;
                // Right padding keeps the leftmost characters, so "AB" at width 4 with '-' gives
                // "AB--", and "ABCDEF" at width 3 gives "ABC".
                return s.Left(length);
            }
        }
    }
}
