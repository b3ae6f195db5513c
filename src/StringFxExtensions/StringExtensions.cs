/*
 * String matching helpers that all take a comparison mode. Three any-of tests report whether s
 * starts with, ends with or equals at least one candidate. Replace finds its matches under the
 * same mode. The tests treat null or empty s as no match before looking at comparisons, so a null
 * list only throws when s is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace syntax.StringFxExtensions
{
	public static class StringExtensions
	{
		public static bool StringStartsWith(this string s, IEnumerable<string> comparisons, StringComparison comparisonType)
		{
			if (string.IsNullOrEmpty(s)) { return false; }
			if (comparisons == null) { throw new ArgumentNullException(nameof(comparisons)); }

			foreach (string startString in comparisons)
			{
				if (s.StartsWith(startString, comparisonType)) { return true; }
			}

			return false;
		}

		public static bool StringEndsWith(this string s, IEnumerable<string> comparisons, StringComparison comparisonType)
		{
			if (string.IsNullOrEmpty(s)) { return false; }
			if (comparisons == null) { throw new ArgumentNullException(nameof(comparisons)); }

			foreach (string endString in comparisons)
			{
				if (s.EndsWith(endString, comparisonType)) { return true; }
			}

			return false;
		}

		public static bool StringEquals(this string s, IEnumerable<string> comparisons, StringComparison comparisonType)
		{
			if (string.IsNullOrEmpty(s)) { return false; }
			if (comparisons == null) { throw new ArgumentNullException(nameof(comparisons)); }

			foreach (string equString in comparisons)
			{
				if (s.Equals(equString, comparisonType)) { return true; }
			}

			return false;
		}

		/// <summary>
		/// Replaces all occurrences of a given string how we wish :-)
		/// </summary>
		public static string Replace(this string s, string oldValue, string newValue, StringComparison comparisonType)
		{
			if (s == null) { throw new ArgumentNullException(nameof(s)); }
			if (s.Length == 0) { return s; }

			if (oldValue == null) { throw new ArgumentNullException(nameof(oldValue)); }
			if (oldValue.Length == 0) { throw new ArgumentException("String cannot be of zero length."); }

			var sb = new StringBuilder(s.Length);
			int prevIndex = 0;

			while (true)
			{
				// Searching always continues in s after the previous match, so inserted text is
				// never scanned again: "AbcABC" with "abc" → "x" under OrdinalIgnoreCase gives
				// "xx"; a null or empty newValue deletes the matches.
				int curIndex = s.IndexOf(oldValue, prevIndex, comparisonType);
				if (curIndex != -1)
				{
					int charsToCopy = curIndex - prevIndex;
					if (charsToCopy != 0) { sb.Append(s, prevIndex, charsToCopy); }

					if (!string.IsNullOrEmpty(newValue)) { sb.Append(newValue); }

					prevIndex = curIndex + oldValue.Length;
					// A match that ends exactly at the end of s returns here, since nothing
					// remains to copy.
					if (prevIndex == s.Length)
					{
						return sb.ToString();
					}
				}
				else
				{
					int charsRemaining = s.Length - prevIndex;
					sb.Append(s, prevIndex, charsRemaining);
					break;
				}
			}

			return sb.ToString();
		}
	}
}
