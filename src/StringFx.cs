/*
 * Static text helpers. Most take a string and return a new, changed copy, and give null or empty
 * input back unchanged. Each escaping method handles one syntax on its own. RegexEscapeFilter
 * passes its "replace" mode to RegexEscapeReplacement. The two-argument RemoveLastCharacter
 * forwards to the three-argument one, which edits the caller's StringBuilder in place. Case
 * changes use the current thread culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace syntax
{
	/// <summary>
	/// Collection of extension methods and static helpers for handling strings
	/// </summary>
	public static class StringFx
	{
		public static string Coalesce(params string[] strings)
		{
			// Returns the first argument that is neither null nor empty, or null when all are;
			// whitespace-only strings count as values, e.g. (null, "", " ", "x") gives " ".
			return strings.Where(s => !string.IsNullOrEmpty(s)).FirstOrDefault();
		}

		/// <summary>
		/// Makes input proper-cased, titlecase, e.g.:
		/// McDonalds => Mcdonalds
		/// Ben-Gurion => Ben-gurion
		/// Äß => Äß
		/// </summary>
		public static string ToTitlecase(string s)
		{
			// TextInfo.ToTitleCase raises the first letter of each word and lowers the rest, but
			// leaves words written entirely in capitals alone, so "NASA rocket" becomes "NASA
			// Rocket".
			return string.IsNullOrEmpty(s) ? s : Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(s);
		}

		/// <summary>
		/// Makes just the first letter uppercase; all characters that follow are made lower case
		/// </summary>
		public static string ToFirstletterUppercase(string s)
		{
			return string.IsNullOrEmpty(s) ? s : $"{char.ToUpper(s[0])}{s.Substring(1).ToLower()}";
		}

		/// <summary>
		/// Changes the first letter to lowercase, but leaves every others as it is
		/// </summary>
		public static string ToFirstletterLowercase(string s)
		{
			return string.IsNullOrEmpty(s) ? s : $"{char.ToLower(s[0])}{s.Substring(1)}";
		}

		/// <summary>
		/// Converts all strings separated by " ", ".", "-" and "_"; e.g. hello_world => helloWorld
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public static string ToCamelCaseByIntersections(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}

			// Consecutive separators produce empty words that add nothing below, e.g.
			// "hello__World.foo" splits into hello, "", World, foo and yields "helloWorldFoo".
			string[] words = s.Split(new[] { ' ', '-', '_', '.' });

			// lowercase first word
			var sb = new StringBuilder();
			sb.Append(words[0].ToLower());
			// Clearing the first entry lets the loop run over every word while skipping the one
			// already appended in lower case.
			words[0] = string.Empty;

			// capitalize other words
			foreach (string word in words)
			{
				char[] arrChar = word.ToCharArray();
				if (arrChar.Length != 0)
				{
					// 1st at uppercase
					arrChar[0] = char.ToUpper(arrChar[0]);
				}
				sb.Append(new string(arrChar));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Just makes the string x chars long
		/// </summary>
		public static string Truncate(string s, int maxLength)
		{
			// A negative maxLength makes Substring throw ArgumentOutOfRangeException.
			return string.IsNullOrEmpty(s) ? s : s.Substring(0, Math.Min(s.Length, maxLength));
		}

		/// <summary>
		/// Cuts a string after the last whitespace before n chars.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public static string CutAfterLastWhitespaceBeforeX(string s, int n)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}
			// patCut keeps the first n characters plus everything up to and including the first
			// whitespace after them, so n = 5 turns "hello big world" into "hello " with its
			// trailing space; '.' excludes newlines, so the first n characters must lie on the
			// first line for a match.
			string patCut = $"(^.{{{n}}}.*?\\s).*";
			// patCleanup drops the last whitespace and the text after it, e.g. "hello bigworld"
			// with n = 7 has no whitespace past seven characters, so patCut leaves it whole and
			// this step gives "hello".
			string patCleanup = "(^.+)\\s.+?$";
			if (s.Length > n)
			{
				s = Regex.Replace(s, patCut, "$1");
				s = Regex.Replace(s, patCleanup, "$1");
			}
			// Runs even when no cut happened: a trailing ampersand with the whitespace around it
			// is removed, so "Tom & " becomes "Tom".
			s = Regex.Replace(s, "\\s*\\&\\s*$", string.Empty);
			return s;
		}

		/// <summary>
		/// Unescapes Html tags in a string
		/// </summary>
		public static string XmlUnescape(string s)
		{
			// &amp; is replaced last, so "&amp;lt;" and "&amp;quot;" are decoded once to "&lt;"
			// and "&quot;" rather than to "<" and "\"".
			return string.IsNullOrEmpty(s) ? s : s.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&amp;", "&");
		}

		public static string MsSqlEscape(string s)
		{
			// Doubles each single quote, as T-SQL writes one inside a quoted literal: "O'Neil"
			// becomes "O''Neil".
			return string.IsNullOrEmpty(s) ? s : s.Replace("'", "''");
		}

		/// <summary>
		/// Escapes a string for inclusion into JavaScript
		/// </summary>
		public static string JsEscape(string s)
		{
			// Puts a backslash before each single quote, double quote and backslash, so It's
			// becomes It\'s; other characters, line breaks included, pass through.
			return string.IsNullOrEmpty(s) ? s : Regex.Replace(s, "(['\"\\\\])", "\\$1", RegexOptions.Singleline);
		}

		/// <summary>
		/// Makes a string json-conform
		/// </summary>
		public static string JsonEscape(string s)
		{
			if (s == null || s.Length == 0)
			{
				return s;
			}

			int l = s.Length;
			var sb = new StringBuilder(l + 4);
			for (int i = 0; i < l; i++)
			{
				char c = s[i];
				switch (c)
				{
					case '\\':
					case '"':
						sb.Append($"\\{c}");
						continue;
					case '\n':
						sb.Append("\\n");
						continue;
					case '\r':
						sb.Append("\\r");
						continue;
					case '\t':
						sb.Append("\\t");
						continue;
					case '\f':
						sb.Append("\\f");
						continue;
					case '\b':
						sb.Append("\\b");
						continue;
				}
				if (c < ' ')
				{
					string hex = ((int)c).ToString("X");
					string t = $"000{hex}";
					sb.Append("\\u" + t.Substring(t.Length - 4));
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString().Replace(Environment.NewLine, " ");
		}

		public static string CapitalizeFirstLetter(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}
			char[] a = s.ToCharArray();
			// Unlike ToFirstletterUppercase, the characters after the first keep their case.
			a[0] = char.ToUpper(a[0]);
			return new string(a);
		}

		public static int GetNumberOfOcurrencesInString(string s, string splitter)
		{
			int index = 0, counter = 0;
			if (string.IsNullOrEmpty(s))
			{
				return counter;
			}
			while (index < s.Length)
			{
				// IndexOf(string, int) compares under the current culture; scanning resumes after
				// each match, so matches never overlap: "aaaa" with "aa" counts 2.
				int tmp = s.IndexOf(splitter, index);
				if (tmp != -1)
				{
					counter++;
					index = tmp + splitter.Length;
				}
				else
				{
					index = s.Length;
				}
			}
			return counter;
		}

		/// <summary>
		/// Counts all occurrences of the given RegEx in the given string
		/// </summary>
		public static int GetNumberOfOcurrencesInString(string s, Regex regEx)
		{
			return string.IsNullOrEmpty(s) ? 0 : regEx.Matches(s).Count;
		}

		/// <summary>
		/// Copies string multiple times
		/// </summary>
		public static string MultiplyString(string s, int multiplier)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}
			var sb = new StringBuilder(multiplier * s.Length);
			for (int i = 0; i < multiplier; i++)
			{
				sb.Append(s);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Repeates a character multiple times
		/// </summary>
		public static string RepeatString(char s, int multiplier)
		{
			return new string(s, multiplier);
		}

		/// <summary>
		/// Replaces the last occurrence of lastChar in a string with empty string
		/// </summary>
		public static void RemoveLastCharacter(StringBuilder sb, string lastChar)
		{
			RemoveLastCharacter(sb, lastChar, string.Empty);
		}

		/// <summary>
		/// Replaces the last occurrence of lastChar in a string with replaceChar
		/// </summary>
		public static void RemoveLastCharacter(StringBuilder sb, string lastChar, string replaceChar)
		{
			// An empty builder is left untouched; the replacement is limited to the final
			// character, so with ";" the builder "a;b;" becomes "a;b" while "a;b" stays as it is.
			if (sb.Length > 0)
			{
				sb.Replace(lastChar, replaceChar, sb.Length - 1, 1);
			}
		}

		public static string RegexEscapeReplacement(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}

			var sb = new StringBuilder();
			foreach (char c in s)
			{
				if (c == '$')
				{
					// $$ in a .NET replacement string stands for a literal dollar sign, so "$1"
					// becomes "$$1" and is no longer read as a group reference.
					sb.Append($"${c}");
				}
				else
				{
					sb.Append(c);
				}
			}

			//only return the updated string
			return sb.ToString();
		}

		/// <summary>
		/// Quickie method for escaping stuff
		/// </summary>
		/// <param name="section">search or replace</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public static string RegexEscapeFilter(string s, string section, bool escapeBackslashes)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}

			var sb = new StringBuilder();
			// "search" escapes for a pattern, "replace" delegates to RegexEscapeReplacement, and
			// any other section returns an empty string.
			if (section == "search")
			{
				foreach (char c in s)
				{
					switch (c)
					{
						//escape slashes
						case '\\':
							// Backslashes are doubled when escapeBackslashes is true and dropped
							// entirely otherwise, so "a\b" becomes "ab".
							if (escapeBackslashes)
							{
								sb.Append(@"\\");
							}
							continue;
						//escape replacements
						case '$':
						case '(':
						case ')':
						case '*':
						case '+':
						case '.':
						case '?':
						case '[':
						case ']':
							sb.Append($"\\{c}");
							continue;
						case '%':
						case '&':
						case '\'':
						case ',':
						case '-':
							break;
					}

					//default
					sb.Append(c);
				}
			}
			else if (section == "replace")
			{
				return RegexEscapeReplacement(s);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Quickie method for escaping things in SQL SELECT queries
		/// </summary>
		public static string SelectEscapeFilter(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}

			var sb = new StringBuilder();
			foreach (char c in s)
			{
				// Wraps T-SQL LIKE wildcards in brackets so they match literally and doubles
				// single quotes: "50%['x']_" becomes "50[%][[]''x''[]][_]".
				switch (c)
				{
					case '[':
						sb.Append("[[]");
						continue;
					case ']':
						sb.Append("[]]");
						continue;
					case '\'':
						sb.Append("''");
						continue;
					case '%':
						sb.Append("[%]");
						continue;
					case '_':
						sb.Append("[_]");
						continue;
				}

				sb.Append(c);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Converts characters in strings to make them case- and URL-compliant.
		/// Doesn't replace chars that are allowed.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public static string ReplaceHtmlFilenameSpecialChars(string s, bool lowercase, bool removeBrackets)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}

			// delete anything between a bracket on the fly
			if (removeBrackets)
			{
				// Removes each bracketed part together with the whitespace around it, so "Song
				// (live) mix" becomes "Songmix".
				s = Regex.Replace(s, @"\s*\([^\)]*\)\s*", string.Empty);
			}

			// replace chars that are not allowed in filenames and/or HTML URLs
			var map = new Dictionary<char, string>
			{
				{ ' ', "-" },
				{ '!', string.Empty },
				{ '"', string.Empty },
				{ '#', string.Empty },
				{ '$', string.Empty },
				{ '%', string.Empty },
				{ '&', "-" },
				{ '*', string.Empty },
				{ '–', "-" },
				{ '—', "-" }, // dash
				{ ',', string.Empty },
				{ '.', string.Empty },
				{ '/', "-" },
				{ ':', "-" },
				{ '\'', string.Empty }, // wrong char
				{ '`', string.Empty },
				{ '´', string.Empty },
				{ '¸', string.Empty },
				{ '‘', string.Empty },
				{ '’', string.Empty },
				{ '‚', string.Empty },
				{ '“', string.Empty },
				{ '”', string.Empty },
				{ '„', string.Empty },
				{ '‹', string.Empty },
				{ '›', string.Empty },
				{ '+', "-" },
				{ '«', string.Empty },
				{ '»', string.Empty },
				{ 'ä', "ae" },
				{ 'Ä', "Ae" },
				{ 'æ', "ae" },
				{ 'Æ', "AE" },
				{ 'ð', "d" },
				{ 'Ð', "D" },
				{ 'ö', "oe" },
				{ 'Ö', "Oe" },
				{ 'ø', "o" },
				{ 'Ø', "O" },
				{ 'œ', "oe" },
				{ 'Œ', "OE" },
				{ 'ß', "ss" },
				{ 'þ', "p" },
				{ 'Þ', "p" },
				{ 'ü', "ue" },
				{ 'Ü', "Ue" }
			};
			// Mapping runs before lowercasing and dash collapsing: "Über Müller & Co." maps to
			// "Ueber-Mueller---Co", then becomes "ueber-mueller-co"; leading and trailing dashes
			// remain.
			string tmp = s.Aggregate(new StringBuilder(), (sb, c) => map.TryGetValue(c, out string val) ? sb.Append(val) : sb.Append(c)).ToString();
			if (lowercase)
			{
				tmp = tmp.ToLower();
			}
			tmp = Regex.Replace(tmp, @"-+", "-", RegexOptions.None);
			return tmp;
		}

		public static string RemoveDiacritics(string s)
		{
			// FormD splits accented letters into a base letter plus combining marks, and dropping
			// the NonSpacingMark characters leaves "café" as "cafe"; letters with no
			// decomposition, such as 'ø' or 'ß', stay.
			return string.IsNullOrEmpty(s) ? s : new string(s.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());
		}

		public static string RemoveSpecialChars(string s, IEnumerable<char> additionallyAllowedLetterChars, IEnumerable<char> additionallyAllowedSpecialChars)
		{
			// Runs of letters outside a-z (either case) and outside additionallyAllowedLetterChars
			// are decomposed with FormD. After that, only upper- and lowercase letters and
			// additionallyAllowedSpecialChars are kept. So "Café 1-2!" gives "Cafe", while
			// allowing 'é' keeps it whole.
			return string.IsNullOrEmpty(s)
				? s
				: new string(Regex
					.Replace(s, @"(?i)[\p{L}-[" + string.Join("", additionallyAllowedLetterChars ?? new char[0]) + "a-z]]+", m => m.Value.Normalize(NormalizationForm.FormD))
					.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.LowercaseLetter
						|| CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.UppercaseLetter
						|| (additionallyAllowedSpecialChars ?? new char[0]).Contains(c)).ToArray());
		}

		public static string RemoveIllegalFilenameChars(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return s;
			}
			// Union of the platform's invalid path and file-name characters; each one is removed
			// rather than replaced, e.g. "a/b:c" on Windows becomes "abc".
			char[] invalidChars = Path.GetInvalidPathChars().Union(Path.GetInvalidFileNameChars()).ToArray();
			return new string(s.Where(x => !invalidChars.Contains(x)).ToArray());
		}

		public static IDictionary<TKey, TValue> AsNullIfEmpty<TKey, TValue>(this IDictionary<TKey, TValue> dict)
		{
			// Returns the same instance when it has entries and null for both null and empty, so
			// one null check covers both.
			return dict == null || !dict.Any() ? null : dict;
		}

		public static byte[] AsNullIfEmpty(this byte[] byteArray)
		{
			return byteArray == null || byteArray.Length == 0 ? null : byteArray;
		}

		public static IList<T> AsNullIfEmpty<T>(this IList<T> list)
		{
			return list == null || !list.Any() ? null : list;
		}

		/// <summary>
		/// Without the flag only null and "" become null and "  " is returned as is; with it,
		/// whitespace-only strings become null too.
		/// </summary>
		public static string AsNullIfEmptyString(this string item, bool treatWhitespaceAsEmpty = false)
		{
			if (treatWhitespaceAsEmpty && string.IsNullOrWhiteSpace(item))
			{
				return null;
			}
			return string.IsNullOrEmpty(item) ? null : item;
		}

		public static string AsNullIfEmptyStringOrWhiteSpace(this string item)
		{
			return string.IsNullOrWhiteSpace(item) ? null : item;
		}

		public static char[] CharsSemicolon = { ';' };
		public static char[] CharsColon = { ':' };
		public static char[] CharsPipe = { '|' };
	}
}
