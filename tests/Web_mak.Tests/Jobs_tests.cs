/*
 * Runs the whole program once per test through In_folder.Run on pages written into the temporary
 * folder, then checks what it printed and the files it wrote under the source folder's Generated
 * folder or another target folder. Each test writes its pages with Page, calls Run with a command
 * line, and only then reads the outputs. Several tests call Run more than once in the same folder
 * to see how a later run treats the files an earlier run left behind.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace Web_mak.Tests
{
  /// <summary>
  /// One test for each job of ../shared/JOBS.md, through the program's entry point.
  /// </summary>
  public class Jobs_tests : In_folder
  {
    [Fact]
    public void Usage_without_parameters()
    {
      // With nothing after the program's name the program prints its usage, and the closing prompt
      // returns at once because Console.In is empty.
      string printed = Run("");
      Assert.Contains("command line:", printed);
      // Printed lines end with CRLF whatever the platform.
      Assert.Contains("There are no parameters\r\nUsage:", printed);
      Assert.Contains("/c - compare with files", printed);
      Assert.EndsWith("Press enter...", printed);
      // With no parameters nothing is written into the temporary folder.
      Assert.Empty(Directory.GetFileSystemEntries(Dir));
    }

    [Fact]
    public void One_page()
    {
      // The defines are nested, because nav inserts inner. $$REPLACE patterns are written with
      // HTML entities, so [&lt;old&gt;] matches the text <old> and puts new& in its place.
      Page("site/index.htm", "<html><body>",
        "$$DEF+inner <i>in</i>$$END",
        "$$DEF+nav <b>$$-inner</b>$$END",
        "$$REPLACE [&lt;old&gt;] -> [new&amp;]",
        "<p>$$-nav</p> é",
        "<p class=bb>para <span class=\"x\">sp</span></p>",
        "<old> $$INCLUDE:part.htm tail",
        "$$STOP!", "after");
      // Only the part between $$START and $$STOP! of an included page is taken, so head, gone and
      // not are all expected to be missing.
      Page("site/part.htm", "head", "$$START", "part1", "part2 $$STOP! gone", "not");
      Run("site/index.htm");
      byte[] bytes = File.ReadAllBytes("site/Generated/index.htm");
      string page = Encoding.UTF8.GetString(bytes);
      // The output has no UTF-8 byte order mark, even though the source holds é.
      Assert.NotEqual(0xEF, bytes[0]);
      Assert.Contains("<p>\r\n <b>\r\n <i>in</i>\r\n", page);
      Assert.Contains("</b>", page);
      Assert.Contains("é", page);
      // The tags with attributes are taken off, and the paragraph's text stands on its own line.
      Assert.Contains("\r\npara sp\r\n", page);
      // The included lines take the place of the $$INCLUDE directive, between the replaced text
      // and the tail of its line.
      Assert.Contains("new& \r\npart1\r\npart2 \r\n tail\r\n", page);
      Assert.Equal(-1, page.IndexOf('\0'));
      // The comparison is ordinal, so each leftover text is matched exactly; "$" catches any
      // directive that stayed.
      foreach (string gone in new[] { "$", "<old>", "<span", "class=bb", "</p>\r\npara", "head", "gone", "not", "after" })
        Assert.DoesNotContain(gone, page, StringComparison.Ordinal);
      // Equal counts of split parts mean every LF in the output is part of a CRLF.
      Assert.Equal(page.Split('\n').Length, page.Split("\r\n").Length);
    }

    [Fact]
    public void A_directory()
    {
      Page("site/a.htm", "<p>a</p>");
      Page("site/b.htm", "<p>b</p>");
      Page("site/c.txt", "c");
      // A directory parameter handles each .htm file in it, and c.txt gives no output.
      Run("site");
      Assert.Equal(new[] { "a.htm", "b.htm" }, Array.ConvertAll(Directory.GetFiles("site/Generated"), Path.GetFileName));
    }

    [Fact]
    public void Filters()
    {
      // One source serves two filters. $$IF?x...$$FI keeps its lines only for the listed filters,
      // $$REF?EN,_EN makes links get _EN in the EN copy, and a cell whose class names another
      // filter is dropped.
      Page("site/index.htm", "<html>",
        "$$DEF+nav $$REF?EN,_EN <a href=b.htm>B</a> $$IF?RU ru-def $$FI both-def",
        "$$END",
        "$$IF?RU", "ru-only", "$$FI",
        "$$IF?RU,EN", "ru-en", "$$FI",
        "$$REF?EN,_EN",
        "<a href=page.htm>P</a>",
        "<p>$$-nav</p>",
        "<tr><td>A</td><td class=EN>B-cell</td></tr>",
        "<tr><td class=RU>R-cell</td><td>C</td></tr>");
      // /f with a list writes one output per filter, with _RU or _EN put before the extension.
      Run("/fRU,EN site/index.htm");
      string ru = File.ReadAllText("site/Generated/index_RU.htm");
      string en = File.ReadAllText("site/Generated/index_EN.htm");
      Assert.Contains("ru-only", ru);
      Assert.DoesNotContain("ru-only", en);
      Assert.Contains("ru-en", ru);
      Assert.Contains("ru-en", en);
      Assert.Contains("ru-def", ru);
      Assert.DoesNotContain("ru-def", en);
      Assert.Contains("both-def", en);
      // Links keep their target in the RU copy; only EN, named in $$REF, gets the suffix, and this
      // holds inside the define too.
      Assert.Contains("<a href=page.htm>P</a>", ru);
      Assert.Contains("<a href=page_EN.htm>P</a>", en);
      Assert.Contains("<a href=b.htm>B</a>", ru);
      Assert.Contains("<a href=b_EN.htm>B</a>", en);
      // The EN cell is dropped from the RU copy, while the RU copy's own cell keeps its class.
      Assert.Contains("<tr><td>A</td></tr>", ru);
      Assert.Contains("<tr><td class=RU>R-cell</td><td>C</td></tr>", ru);
      Assert.Contains("<tr><td>A</td><td class=EN>B-cell</td></tr>", en);
      Assert.Contains("<tr><td>C</td></tr>", en);
    }

    [Fact]
    public void Target_folder()
    {
      Page("site/index.htm", "<p>x</p>");
      // /t names the output folder under the source folder, in place of Generated.
      Run("/tOut site/index.htm");
      Assert.True(File.Exists("site/Out/index.htm"));
      Assert.False(Directory.Exists("site/Generated"));
    }

    [Fact]
    public void Output_redirect()
    {
      // $$OUT=other sends index's output to other.htm, and $$OUT=- leaves none.htm with no output
      // at all.
      Page("site/index.htm", "<p>x</p>$$OUT=other");
      Page("site/none.htm", "<p>y</p>", "$$OUT=-");
      Run("site");
      Assert.Equal(new[] { "other.htm" }, Array.ConvertAll(Directory.GetFiles("site/Generated"), Path.GetFileName));
      // The directive's text is not kept; the line ends with ten spaces where it stood.
      Assert.Equal("<p>x</p>" + new string(' ', 10) + "\r\n", File.ReadAllText("site/Generated/other.htm"));
    }

    [Fact]
    public void Table_of_contents()
    {
      // $$CONTENT:toc.htm builds the contents page in the output folder from the headers that
      // follow it.
      Page("site/index.htm", "<html>", "$$CONTENT:toc.htm", "<h1>One</h1>", "<h2>Two words</h2>", "<h4>Four</h4>");
      Run("site/index.htm");
      string page = File.ReadAllText("site/Generated/index.htm");
      string toc = File.ReadAllText("site/Generated/toc.htm");
      Assert.DoesNotContain("$", page);
      // Each header gets an anchor before it, named by a number, '!' and its text with spaces
      // turned to underscores. The h4 gets 3, so the number does not follow the tag's level.
      Assert.Contains("<a name='1!One'></a><h1>One</h1>", page);
      Assert.Contains("<a name='2!Two_words'></a><h2>Two words</h2>", page);
      Assert.Contains("<p class=\"header1\">\r\n<a href=\"index.htm#1!One\">One</a>\r\n</p>", toc);
      Assert.Contains("<p class=\"header2\">\r\n<a href=\"index.htm#2!Two_words\">Two&nbsp;words</a>", toc);
      // The h4 entry goes into a list item, not into a header paragraph.
      Assert.Contains("<ul>\r\n<li>\r\n<a href=\"index.htm#3!Four\">Four</a>\r\n</li>", toc);
    }

    [Fact]
    public void Unchanged_pages_stay()
    {
      Page("site/index.htm", "<p>x</p>");
      Assert.Contains("... saving file: site/Generated/index.htm", Run("site/index.htm"));
      DateTime old = new DateTime(2001, 1, 1);
      // An old write time lets the next check see whether the second run touched the file.
      File.SetLastWriteTime("site/Generated/index.htm", old);
      // With the same source and the same output, the file is not saved again and its write time
      // stays.
      Assert.DoesNotContain("saving", Run("site/index.htm"));
      Assert.Equal(old, File.GetLastWriteTime("site/Generated/index.htm"));
      Page("site/index.htm", "<p>y</p>");
      // A changed source is saved again.
      Assert.Contains("... saving file: site/Generated/index.htm", Run("site/index.htm"));
      Assert.Equal("<p>y</p>\r\n", File.ReadAllText("site/Generated/index.htm"));
    }

    [Fact]
    public void Compare_folder()
    {
      Page("site/index.htm", "<p>x</p>");
      Page("cmp/index.htm", "<p>x</p>");
      File.SetLastWriteTime("cmp/index.htm", new DateTime(2001, 1, 1));
      // With /c, a page equal to the one in cmp is not saved.
      Assert.DoesNotContain("saving", Run("/c cmp site/index.htm"));
      // The LF ending belongs to the compare file, not to the CRLF that generation writes, so the
      // output came from cmp.
      Assert.Equal("<p>x</p>\n", File.ReadAllText("site/Generated/index.htm"));
      string printed = Run("/c nocmp site/index.htm");
      // A missing compare folder is reported, and the run goes on after the prompt, which the
      // empty Console.In answers.
      Assert.Contains("Directory nocmp did not found, will not be used to compare with.\r\nPress enter to continue...", printed);
    }

    [Fact]
    public void Verbose_and_pause()
    {
      Page("site/index.htm", "$$IF?RU", "x", "$$FI");
      // /v prints a trace of each step, and /p ends the run with its own prompt in capitals.
      string printed = Run("/v /p site/index.htm");
      Assert.Contains("+++ handle filter \r\n", printed);
      Assert.Contains("... found $$IF?RU, skipped=FALSE", printed);
      Assert.Contains("... Output to: site/Generated/index.htm", printed);
      Assert.Contains("--- end of filter \r\n", printed);
      Assert.EndsWith("Press ENTER...", printed);
      // Without /v no trace is printed.
      Assert.DoesNotContain("+++", Run("site/index.htm"));
    }

    /// <summary>
    /// Each case gives one page and one command line, and expects its error message followed by the
    /// usual closing prompt.
    /// </summary>
    [Theory]
    [InlineData("<p>x</p>", "nothing", "It is not a file or directory: nothing")]
    [InlineData("$$REPLACE [a] -> b", "site/index.htm", "error defining $$REPLACE in line 1: {[a]} {}")]
    [InlineData("<p>$$-x</p>", "site/index.htm", "Define with name [x] was not found to insert at line 0")]
    [InlineData(null, "site/index.htm", "Source file is empty: site/index.htm")]
    [InlineData("$$INCLUDE:none.htm", "site/index.htm", "file to include is not found: site/none.htm")]
    public void Errors_are_reported_and_counted(string page, string args, string message)
    {
      // Page always appends a line end, so an empty source has to be written directly.
      if (page == null) { Directory.CreateDirectory("site"); File.WriteAllText("site/index.htm", ""); }
      else Page("site/index.htm", page);
      string printed = Run(args);
      Assert.Contains(message, printed);
      Assert.EndsWith("Press enter...", printed);
    }
  }
}
