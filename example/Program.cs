/*
 * Demonstration console entry point that joins the command-line arguments into one string and
 * prints it through five StringFx helpers, one labelled line each, exiting with 1 when no text is
 * given.
 */
using System;
using syntax;

namespace syntax.Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine("usage: dotnet run --project example -- \"some text\"");
				return 1;
			}

			var text = string.Join(" ", args);
			Console.WriteLine($"Titlecase: {StringFx.ToTitlecase(text)}");
			Console.WriteLine($"CamelCase: {StringFx.ToCamelCaseByIntersections(text)}");
			Console.WriteLine($"Filename:  {StringFx.ReplaceHtmlFilenameSpecialChars(text, true, true)}");
			Console.WriteLine($"Json:      {StringFx.JsonEscape(text)}");
			Console.WriteLine($"No accent: {StringFx.RemoveDiacritics(text)}");
			return 0;
		}
	}
}
