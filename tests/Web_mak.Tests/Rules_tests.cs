/*
 * Calls the program's helper classes directly, without the entry point, to pin down the edge cases
 * the jobs depend on. These cover out-of-range list access, reference counting in hard lists, path
 * and string helpers, parameter scanning, stream reading, and a few output rules checked through
 * Run. Tests that use objects or streams call the matching init_class methods first, before
 * touching the classes' dummy or NONE objects.
 */
using System;
using System.IO;
using AL4;
using AL4_project;
using Xunit;

namespace Web_mak.Tests
{
  /// <summary>
  /// The rules, branches and error paths that the jobs rest on.
  /// </summary>
  public class Rules_tests : In_folder
  {
    [Fact]
    public void String_lists_read_empty_and_write_nothing_out_of_range()
    {
      DynAStr list = new DynAStr();
      // The list starts as RU, EN, so Count is 2.
      C_String_functions.M_Split(list, "RU,EN", ",");
      // set_str at index 2, which equals Count, writes nothing, and so does Insert at 3 below.
      // Insert at 2 appends DE, and Delete(5) removes nothing, which leaves RU, EN, DE.
      list.set_str(2, "x");
      list.Insert(3, "y");
      list.Insert(2, "DE");
      list.Delete(5);
      Assert.Equal(3, list.Count);
      // Reading past either end gives an empty string.
      Assert.Equal("", list.get_str(3));
      Assert.Equal("", list[-1]);
      Assert.Equal(2, list.IndexOf("DE"));
      // Contains compares with case, so "de" does not match DE.
      Assert.False(list.Contains("de"));
      // A count far past the end deletes only up to the end, leaving only RU.
      list.Delete_range(1, int.MaxValue);
      Assert.Equal("RU", list.get_str(0));
      Assert.Equal(1, list.Count);
    }

    [Fact]
    public void Hard_list_keeps_what_it_holds_and_releases_what_it_drops()
    {
      AL4_object.init_class_AL4_object();
      // After init, the dummy's hard link points back at Dummy_obj.
      Assert.Same(AL4_object.DummyObj_AL4_object.hard_link, AL4_object.Dummy_obj);
      C_Web_mak.St_def.init_class_St_def();
      Ref_obj none = C_Web_mak.St_def.NoneObj_St_def.hard_link;
      // The St_def NONE object is what the list gives for a slot it does not hold.
      DynAObjHard list = new DynAObjHard(none);
      Ref_obj first = none;
      AL4_object.Object_assign_hard(ref first, C_Web_mak.St_def.New().Obj);
      list.Add(first);
      // The test drops its own reference, and the list's reference keeps the object alive.
      first.Ref_dec_hard();
      Assert.False(first.Obj.Is_NONE_object);
      // Index 1 is past Count 1 and reads as the NONE object.
      Assert.Same(none, list.get_obj(1));
      // Storing the same object back into its slot does not release it.
      list.set_obj(0, list.get_obj(0));
      Assert.False(first.Obj.Is_NONE_object);
      // Replacing it with a clone releases its last reference, and the old object then reports
      // Is_NONE_object.
      list.set_obj(0, ((Structure_any)first.Obj).Clone());
      Assert.True(first.Obj.Is_NONE_object);
      Ref_obj second = list.get_obj(0);
      // Clear releases every object it holds and empties the list.
      list.Clear();
      Assert.True(second.Obj.Is_NONE_object);
      Assert.Equal(0, list.Count);
    }

    [Fact]
    public void Paths_take_both_separators()
    {
      char sep = Path.DirectorySeparatorChar;
      // Both '/' and '\\' count as separators on any platform. The extracted folder keeps its
      // trailing separator, and a bare name gives "".
      Assert.Equal("a/b\\", C_File_path.M_Extract_path("a/b\\c.htm"));
      Assert.Equal("", C_File_path.M_Extract_path("c.htm"));
      Assert.Equal("c.htm", C_File_path.M_Extract_file_name("a/b\\c.htm"));
      // Only the extension after the last separator changes: the dot in a.b belongs to the folder,
      // so c gets .htm appended.
      Assert.Equal("a.b\\c", C_File_path.M_Change_ext("a.b\\c.htm", ""));
      Assert.Equal("a.b/c.htm", C_File_path.M_Change_ext("a.b/c", ".htm"));
      // A separator is added only when neither kind already ends the string, and an empty string
      // becomes just the platform separator.
      Assert.Equal("d" + sep, C_String_functions.M_Trailing_slash("d"));
      Assert.Equal("d\\", C_String_functions.M_Trailing_slash("d\\"));
      Assert.Equal("" + sep, C_String_functions.M_Trailing_slash(""));
      DynAStr lines = new DynAStr();
      lines.Add("a");
      // Saving to a bare name with no folder works and uses the line end it is given.
      Assert.True(C_Text_file.M_do_Save("bare.htm", lines, 2, "\r\n"));
      Assert.Equal("a\r\n", File.ReadAllText("bare.htm"));
    }

    [Fact]
    public void String_functions_find_replace_and_match()
    {
      // The search starts at index 2, past the leading %, and finds the closing one at 4. It gives
      // -1 when no % follows.
      Assert.Equal(4, C_String_functions.M_Find_from("%AL4%\\lib", 2, "%"));
      Assert.Equal(-1, C_String_functions.M_Find_from("%AL4", 2, "%"));
      // Only the first match is replaced.
      Assert.Equal("xab", C_String_functions.M_Replace("abab", "ab", "x"));
      // Entity names match in any case and are decoded once: &amp;lt; gives &lt;, and &nbsp; gives
      // a plain space.
      Assert.Equal("<b> &lt; a b", C_Web_mak.M_resymboled("&LT;b&gt; &amp;lt; a&nbsp;b"));
      // % matches any run of characters and ? matches one, and the whole name must match, so a
      // pattern that stops before the final m fails.
      Assert.True(C_String_functions.M_Like("index.htm", "ind%.h?m"));
      Assert.False(C_String_functions.M_Like("index.htm", "ind%.h?"));
      // like_str ignores case.
      Assert.True(AL4_system.like_str("INDEX.htm", "%.HTM"));
    }

    [Fact]
    public void Parameters_are_scanned_with_quotes_and_variables()
    {
      // Quotes hold a parameter with spaces together and are then taken off. M_skip_param returns
      // the rest without the separating space.
      Assert.Equal("/tMy Out", C_Web_mak.M_scan_param("\"/tMy Out\" a.htm"));
      Assert.Equal("a.htm", C_Web_mak.M_skip_param("\"/tMy Out\" a.htm"));
      Assert.Equal("a.htm", C_Web_mak.M_scan_param("a.htm"));
      Assert.Equal("", C_Web_mak.M_skip_param("a.htm"));
      Environment.SetEnvironmentVariable("WEB_MAK_TEST", "v");
      Environment.SetEnvironmentVariable("AL4", null);
      // %NAME% is replaced by the variable's value, and the backslash after it becomes the
      // platform separator.
      Assert.Equal("v" + Path.DirectorySeparatorChar + "lib", C_Web_mak.M_decode_env("%WEB_MAK_TEST%\\lib"));
      // An unset AL4 falls back to a fixed folder.
      Assert.Equal("D:\\AL-IV\\lib", C_Web_mak.M_decode_env("%AL4%lib"));
      // A lone % with no closing one stays as text.
      Assert.Equal("lib%", C_Web_mak.M_decode_env("lib%"));
    }

    [Fact]
    public void Target_keys_expand_variables_and_keep_spaces()
    {
      Page("site/index.htm", "<p>x</p>");
      Environment.SetEnvironmentVariable("WEB_MAK_TEST", "env");
      Environment.SetEnvironmentVariable("AL4", null);
      // The expanded value and the text after it are joined by a separator inside the source
      // folder, giving site/env/sub.
      Run("/t%WEB_MAK_TEST%sub site/index.htm");
      Assert.True(File.Exists("site/env/sub/index.htm"));
      // Quotes keep the space in the target folder's name.
      Run("\"/tMy Out\" site/index.htm");
      Assert.True(File.Exists("site/My Out/index.htm"));
      // The fallback folder for AL4 is used as given, not under site, both in the message and in
      // the saved path.
      Assert.Contains("... saving file: D:\\AL-IV\\sub/index.htm", Run("/t%AL4%sub site/index.htm"));
      Assert.True(File.Exists("D:\\AL-IV\\sub/index.htm"));
    }

    [Fact]
    public void File_stream_takes_the_byte_order_mark_and_reads_lines()
    {
      AL4_object.init_class_AL4_object();
      C_Stream.init_class_C_Stream();
      C_File_stream.init_class_C_File_stream();
      // The file is UTF-8 with a byte order mark, followed by lines ending in CRLF, in LF and in
      // nothing.
      File.WriteAllBytes("u8.htm", new byte[] { 0xEF, 0xBB, 0xBF, (byte)'a', 13, 10, (byte)'b', 10, (byte)'c' });
      File.WriteAllText("u16.htm", "\uFEFFé\r\n", System.Text.Encoding.Unicode);
      Ref_obj r = C_File_stream.M_Read_file_stream("u8.htm");
      C_Stream s = (C_Stream)r.Obj;
      s.Do.M_Detect_encoding();
      s.Do.M_Set_encoding(2);
      // The size counts the three mark bytes too: 3 plus a, CR, LF, b, LF, c makes 9.
      Assert.Equal(9, s.Do.M_Size());
      Assert.Equal("a", s.Do.M_Get_line());
      Assert.Equal("b", s.Do.M_Get_line());
      Assert.False(s.Do.M_Ended());
      Assert.Equal("c", s.Do.M_Get_line());
      // Ended turns true only after the last line, the one without a line end, is read.
      Assert.True(s.Do.M_Ended());
      r.Ref_dec_hard();
      // Dropping the last reference closes the stream and clears its native handle.
      Assert.Null(s.F_native);
      s = (C_Stream)C_File_stream.M_Read_file_stream("u16.htm").Obj;
      s.Do.M_Detect_encoding();
      // A UTF-16 mark is detected as well, so é reads back as one character.
      Assert.Equal("é", s.Do.M_Get_line());
      s.Do.M_Close();
    }

    [Fact]
    public void Unchanged_check_splits_br_tags_and_drops_trailing_blank_lines()
    {
      // <br> and <br/> each end an output line, and the blank and space-only lines at the end are
      // dropped.
      Page("site/index.htm", "a<br>b<br/>c", "", " ");
      Run("site/index.htm");
      Assert.Equal("a<br>\r\nb<br/>\r\nc\r\n", File.ReadAllText("site/Generated/index.htm"));
      // The second run compares against those split lines, finds them equal and does not save.
      Assert.DoesNotContain("saving", Run("site/index.htm"));
      Page("cmp/other.htm", "<p>old</p>");
      Page("site/other.htm", "<p>new</p>");
      // A compare folder whose page differs does not stop the new page from being saved.
      Assert.Contains("... saving file: site/Generated/other.htm", Run("/c cmp site/other.htm"));
      Assert.Equal("<p>new</p>\r\n", File.ReadAllText("site/Generated/other.htm"));
    }

    [Fact]
    public void Cells_of_other_filters_go_across_lines_and_classes_end_with_the_tag()
    {
      // The EN cell starts on one line and ends two lines later; in the RU copy it is removed from
      // <td class=EN> to its </td>.
      Page("site/index.htm", "<table>", "<tr><td class=EN>", "B-multi", "</td><td>keep</td></tr>",
        "<tr><td>A <b class=EN>b</b></td></tr>", "</table>");
      Run("/fRU,EN site/index.htm");
      // The <tr> before the dropped cell keeps its line end. A class on a <b> inside an ordinary
      // cell leaves that row untouched.
      Assert.Equal("<table>\r\n<tr>\r\n<td>keep</td></tr>\r\n<tr><td>A <b class=EN>b</b></td></tr>\r\n</table>\r\n",
        File.ReadAllText("site/Generated/index_RU.htm"));
    }
  }
}
