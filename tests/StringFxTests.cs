/*
 * xUnit tests that pin what the StringFx helpers and the string extension methods return, feeding
 * fixed inputs and comparing exact outputs. Each Fact builds its own data. Only CaseChanges
 * touches shared state, by setting the current thread's culture. The cases cover normal results,
 * null and empty input, limits longer than the text, and the exceptions raised for bad arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using syntax;
using syntax.StringFxExtensions;
using Xunit;

namespace syntax.Tests
{
	public class StringFxTests
	{
		[Fact]
		public void Coalesce_GivesFirstNonEmptyArgument()
		{
			// Only null and "" are skipped, so a single space counts as a value; when every
			// argument is empty the result is null.
			Assert.Equal(" ", StringFx.Coalesce(null, "", " ", "x"));
			Assert.Null(StringFx.Coalesce(null, ""));
		}

		[Fact]
		public void CaseChanges()
		{
			// Fixes the thread culture to the invariant one so the casing results below do not
			// depend on the machine's settings.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			// Words already in capitals, such as NASA, are kept, and each hyphen-separated part
			// gets its own capital.
			Assert.Equal("NASA Rocket Ben-Gurion", StringFx.ToTitlecase("NASA rocket ben-gurion"));
			Assert.Equal("Hello world", StringFx.ToFirstletterUppercase("hELLO WORLD"));
			Assert.Equal("hELLO", StringFx.ToFirstletterLowercase("HELLO"));
			Assert.Equal("HELLO wORLD", StringFx.CapitalizeFirstLetter("hELLO wORLD"));
		}

		[Fact]
		public void ToCamelCaseByIntersections_JoinsSeparatedWords()
		{
			// Underscores, dots, hyphens and spaces all split words, a run like "__" counts as one
			// break, and the first word is lowercased.
			Assert.Equal("helloWorldFooBarBaz", StringFx.ToCamelCaseByIntersections("Hello__world.foo-bar baz"));
		}

		[Fact]
		public void Shortening()
		{
			Assert.Equal("hel", StringFx.Truncate("hello", 3));
			Assert.Equal("hello", StringFx.Truncate("hello", 10));
			// "hello big" is 9 characters, over the limit of 7, so the cut falls on the last space
			// before the limit; without that space the result is the same.
			Assert.Equal("hello", StringFx.CutAfterLastWhitespaceBeforeX("hello big world", 7));
			Assert.Equal("hello", StringFx.CutAfterLastWhitespaceBeforeX("hello bigworld", 7));
			// Even under the limit, the trailing ampersand and spaces are removed.
			Assert.Equal("Tom", StringFx.CutAfterLastWhitespaceBeforeX("Tom & ", 20));
		}

		[Fact]
		public void EscapingOneSyntaxEach()
		{
			// Decoding happens once: "&amp;lt;" becomes the literal "&lt;", not "<".
			Assert.Equal("<a> & \"q\" &lt; &quot;", StringFx.XmlUnescape("&lt;a&gt; &amp; &quot;q&quot; &amp;lt; &amp;quot;"));
			Assert.Equal("O''Neil", StringFx.MsSqlEscape("O'Neil"));
			Assert.Equal("It\\'s \\\"a\\\" \\\\", StringFx.JsEscape("It's \"a\" \\"));
			Assert.Equal("\\\"a\\\\\\n\\r\\t\\f\\b\\u001F", StringFx.JsonEscape("\"a\\\n\r\t\f\b\u001f"));
			// %, [, ] and _ are each wrapped in brackets, and quotes are doubled.
			Assert.Equal("50[%][[]''x''[]][_]", StringFx.SelectEscapeFilter("50%['x']_"));
		}

		[Fact]
		public void RegexEscaping()
		{
			// In search mode the flag decides what happens to backslashes: true escapes them and
			// false drops them, while other metacharacters are escaped either way. Replace mode
			// doubles $, and an unknown mode gives "".
			Assert.Equal("a\\\\b\\.\\*\\$", StringFx.RegexEscapeFilter("a\\b.*$", "search", true));
			Assert.Equal("ab\\(\\)", StringFx.RegexEscapeFilter("a\\b()", "search", false));
			Assert.Equal("$$1", StringFx.RegexEscapeFilter("$1", "replace", false));
			Assert.Equal("", StringFx.RegexEscapeFilter("abc", "other", true));
			Assert.Equal("cost $$5", StringFx.RegexEscapeReplacement("cost $5"));
		}

		[Fact]
		public void Counting()
		{
			// Matches don't overlap: "aa" in "aaaa" is counted at positions 0 and 2, giving 2, not
			// 3.
			Assert.Equal(2, StringFx.GetNumberOfOcurrencesInString("aaaa", "aa"));
			Assert.Equal(0, StringFx.GetNumberOfOcurrencesInString("abc", "x"));
			// The Regex overload counts matches, so "1", "22" and "333" give 3.
			Assert.Equal(3, StringFx.GetNumberOfOcurrencesInString("a1b22c333", new Regex("\\d+")));
		}

		[Fact]
		public void Repeating()
		{
			Assert.Equal("ababab", StringFx.MultiplyString("ab", 3));
			Assert.Equal("xxxx", StringFx.RepeatString('x', 4));
		}

		[Fact]
		public void RemoveLastCharacter_EditsBuilderInPlace()
		{
			// The builder is edited in place, and the character goes only when it ends the text.
			// The second call leaves "a;b" alone, the three-argument form puts "." in its place,
			// and a lone "," leaves the builder empty.
			var sb = new StringBuilder("a;b;");
			StringFx.RemoveLastCharacter(sb, ";");
			Assert.Equal("a;b", sb.ToString());
			StringFx.RemoveLastCharacter(sb, ";");
			Assert.Equal("a;b", sb.ToString());
			sb = new StringBuilder("a,b,");
			StringFx.RemoveLastCharacter(sb, ",", ".");
			Assert.Equal("a,b.", sb.ToString());
			sb = new StringBuilder(",");
			StringFx.RemoveLastCharacter(sb, ",");
			Assert.Equal("", sb.ToString());
		}

		[Fact]
		public void ReplaceHtmlFilenameSpecialChars()
		{
			// With both flags true, umlauts become two-letter forms, the text is lowercased, "&",
			// "." and "(live)" drop out and spaces become hyphens. With both false, case and
			// parentheses stay and only "!" goes.
			Assert.Equal("ueber-mueller-co", StringFx.ReplaceHtmlFilenameSpecialChars("Über Müller & Co. (live)", true, true));
			Assert.Equal("Song-(live)-Mix", StringFx.ReplaceHtmlFilenameSpecialChars("Song (live) Mix!", false, false));
		}

		[Fact]
		public void RemovingCharacters()
		{
			// é loses its accent, while ø, which has no separate accent mark, stays.
			Assert.Equal("cafe ø", StringFx.RemoveDiacritics("café ø"));
			// With null lists, spaces, digits and punctuation go and accents are stripped. The
			// last two arguments name characters to keep.
			Assert.Equal("Cafe", StringFx.RemoveSpecialChars("Café 1-2!", null, null));
			Assert.Equal("Café1-2", StringFx.RemoveSpecialChars("Café 1-2!", new[] { 'é' }, "-12"));
			Assert.Equal("ab", StringFx.RemoveIllegalFilenameChars("a\0/b"));
		}

		[Fact]
		public void NullWhenEmpty()
		{
			var dict = new Dictionary<string, int> { { "a", 1 } };
			// A non-empty collection comes back as the same instance.
			Assert.Same(dict, dict.AsNullIfEmpty());
			Assert.Null(new Dictionary<string, int>().AsNullIfEmpty());
			Assert.Null(new byte[0].AsNullIfEmpty());
			Assert.NotNull(new byte[] { 1 }.AsNullIfEmpty());
			Assert.Null(new List<int>().AsNullIfEmpty());
			// Whitespace-only text counts as empty only when true is passed or the WhiteSpace
			// variant is used.
			Assert.Equal("  ", "  ".AsNullIfEmptyString());
			Assert.Null("".AsNullIfEmptyString());
			Assert.Null("  ".AsNullIfEmptyString(true));
			Assert.Null(" ".AsNullIfEmptyStringOrWhiteSpace());
			Assert.Equal("x", "x".AsNullIfEmptyStringOrWhiteSpace());
		}

		[Fact]
		public void AnyOfMatching()
		{
			var list = new[] { "foo", "BAR" };
			// "Barn" matches "BAR" only under the case-insensitive comparison.
			Assert.True("Barn".StringStartsWith(list, StringComparison.OrdinalIgnoreCase));
			Assert.False("Barn".StringStartsWith(list, StringComparison.Ordinal));
			Assert.True("a foo".StringEndsWith(list, StringComparison.Ordinal));
			Assert.False("a fo".StringEndsWith(list, StringComparison.Ordinal));
			Assert.True("bar".StringEquals(list, StringComparison.OrdinalIgnoreCase));
			Assert.False("bar".StringEquals(list, StringComparison.Ordinal));
		}

		[Fact]
		public void Replace_UnderComparisonMode()
		{
			// Matches are found under the given comparison, and a null replacement deletes them.
			Assert.Equal("xx", StringExtensions.Replace("AbcABC", "abc", "x", StringComparison.OrdinalIgnoreCase));
			Assert.Equal("AbcABC", StringExtensions.Replace("AbcABC", "abc", "x", StringComparison.Ordinal));
			Assert.Equal("a-b", StringExtensions.Replace("aXb", "x", "-", StringComparison.OrdinalIgnoreCase));
			Assert.Equal("ab", StringExtensions.Replace("aXbx", "x", null, StringComparison.OrdinalIgnoreCase));
		}

		[Fact]
		public void NullAndEmptyComeBackUnchanged()
		{
			// Each helper must return null for null and "" for "", without throwing.
			var helpers = new Func<string, string>[]
			{
				StringFx.ToTitlecase, StringFx.ToFirstletterUppercase, StringFx.ToFirstletterLowercase,
				StringFx.ToCamelCaseByIntersections, s => StringFx.Truncate(s, 3), s => StringFx.CutAfterLastWhitespaceBeforeX(s, 3),
				StringFx.XmlUnescape, StringFx.MsSqlEscape, StringFx.JsEscape, StringFx.JsonEscape, StringFx.CapitalizeFirstLetter,
				s => StringFx.MultiplyString(s, 2), StringFx.RegexEscapeReplacement, s => StringFx.RegexEscapeFilter(s, "search", true),
				StringFx.SelectEscapeFilter, s => StringFx.ReplaceHtmlFilenameSpecialChars(s, true, true), StringFx.RemoveDiacritics,
				s => StringFx.RemoveSpecialChars(s, null, null), StringFx.RemoveIllegalFilenameChars
			};
			foreach (var helper in helpers)
			{
				Assert.Null(helper(null));
				Assert.Equal("", helper(""));
			}
			Assert.Equal(0, StringFx.GetNumberOfOcurrencesInString(null, "a"));
			Assert.Equal(0, StringFx.GetNumberOfOcurrencesInString("", new Regex("a")));
		}

		[Fact]
		public void AnyOfMatching_NullOrEmptyAndNullList()
		{
			// Null or empty text returns false before the list is used; non-empty text with a null
			// list throws.
			Assert.False(((string)null).StringStartsWith(null, StringComparison.Ordinal));
			Assert.False("".StringEndsWith(null, StringComparison.Ordinal));
			Assert.False("".StringEquals(null, StringComparison.Ordinal));
			Assert.Throws<ArgumentNullException>(() => "a".StringStartsWith(null, StringComparison.Ordinal));
			Assert.Throws<ArgumentNullException>(() => "a".StringEndsWith(null, StringComparison.Ordinal));
			Assert.Throws<ArgumentNullException>(() => "a".StringEquals(null, StringComparison.Ordinal));
		}

		[Fact]
		public void Replace_ArgumentErrors()
		{
			Assert.Throws<ArgumentNullException>(() => StringExtensions.Replace(null, "a", "b", StringComparison.Ordinal));
			Assert.Throws<ArgumentNullException>(() => StringExtensions.Replace("a", null, "b", StringComparison.Ordinal));
			Assert.Throws<ArgumentException>(() => StringExtensions.Replace("a", "", "b", StringComparison.Ordinal));
			// An empty source returns "" even with a null search value, whereas a non-empty source
			// with a null search value throws.
			Assert.Equal("", StringExtensions.Replace("", null, "b", StringComparison.Ordinal));
		}
	}
}
