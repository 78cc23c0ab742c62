/*
 * Calls C_System_functions directly, setting the static state it reads, namely the command-line
 * override, System_parameters, the trace stack and PATH. It puts that state back afterwards
 * wherever later tests would see it. The program tests run real shell commands, so they need echo,
 * ls, sh, head, tr, touch and true on the system.
 */
using System;
using System.IO;
using AL4;
using AL4_project;
using Xunit;

namespace Web_mak.Tests
{
  /// <summary>
  /// C_System_functions, for the generated code (job 12).
  /// </summary>
  public class System_functions_tests : In_folder
  {
    [Fact]
    public void System_functions_tell_the_command_line_and_the_machine()
    {
      // A non-empty override is returned in place of the real command line, and an empty one falls
      // back to Environment.CommandLine.
      System_functions.test_command_line = "Web_mak /v a.htm";
      Assert.Equal("Web_mak /v a.htm", C_System_functions.M_Get_command_line());
      System_functions.test_command_line = "";
      Assert.Equal(Environment.CommandLine, C_System_functions.M_Get_command_line());
      AL4_system.System_parameters.Clear();
      AL4_system.System_parameters.AddRange(new[] { "/v", "a.htm" });
      // Parameters come from System_parameters; index 2 is past the end and reads as "".
      Assert.Equal(2, C_System_functions.M_Count_param());
      Assert.Equal("a.htm", C_System_functions.M_do_get_parameter(1));
      Assert.Equal("", C_System_functions.M_do_get_parameter(2));
      Environment.SetEnvironmentVariable("WEB_MAK_TEST", "v");
      Assert.Equal("v", C_System_functions.M_Get_environment_var("WEB_MAK_TEST"));
      // An unset variable reads as "", not null.
      Assert.Equal("", C_System_functions.M_Get_environment_var("WEB_MAK_UNSET"));
      Assert.Equal(Environment.Version.ToString(), C_System_functions.M_Dot_net_version());
      Assert.Equal(Environment.OSVersion.ToString(), C_System_functions.M_Windows_version());
      Assert.StartsWith(Dir, C_System_functions.M_Get_working_dir());
      Assert.Equal(Path.GetTempPath(), C_System_functions.M_do_get_temp_dir());
      // The int is taken as a SpecialFolder value.
      Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
        C_System_functions.M_Get_special_dir((int)Environment.SpecialFolder.UserProfile));
    }

    [Fact]
    public async System.Threading.Tasks.Task Programs_run_with_and_without_redirection()
    {
      // Mode 1 returns standard output only, so ls's error about a missing file is lost; mode 2
      // returns it.
      Assert.Equal("hi\n", C_System_functions.M_execute_program_LOCAL("echo", "hi", 1));
      Assert.Equal("", C_System_functions.M_execute_program_LOCAL("ls", "no-such-file", 1));
      Assert.Contains("no-such-file", C_System_functions.M_execute_program_LOCAL("ls", "no-such-file", 2));
      // Mode 3 reads both streams while 200000 bytes go to standard output and one line goes to
      // standard error.
      var both = System.Threading.Tasks.Task.Run(() =>
        C_System_functions.M_execute_program_LOCAL("sh", "-c \"head -c 200000 /dev/zero | tr '\\0' y; echo e >&2\"", 3));
      // The 30-second delay bounds the wait: if the call hangs, WhenAny returns the delay and this
      // assert fails.
      Assert.Same(both, await System.Threading.Tasks.Task.WhenAny(both, System.Threading.Tasks.Task.Delay(30000)));
      // Standard error comes first in the result, followed by standard output.
      Assert.Equal("e\n" + new string('y', 200000), await both);
      string path = Environment.GetEnvironmentVariable("PATH");
      string stubs = AppContext.BaseDirectory;
      while (!File.Exists(Path.Combine(stubs, "stubs", "cmd.exe"))) stubs = Path.GetDirectoryName(stubs);
      Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs") + ":" + path);
      // Mode 0 returns nothing but still runs the command, so x is created; PATH is restored even
      // if the call fails.
      try { Assert.Equal("", C_System_functions.M_execute_program_LOCAL("touch", "x", 0)); }
      finally { Environment.SetEnvironmentVariable("PATH", path); }
      Assert.True(File.Exists("x"));
      // A started process gives a number above 0, and a program that cannot be started gives 0.
      Assert.True(C_System_functions.M_start_process("true", "", false) > 0);
      Assert.Equal(0, C_System_functions.M_start_process("no-such-program", "", false));
    }

    [Fact]
    public void Trace_levels_and_array_copies()
    {
      // Each level takes two slots, a function number and a counter, so SP_fun 2 means one level.
      // SP_fun is reset to 0 in finally so that later tests see an empty stack.
      AL4_system.Stack_functions[0] = 1;
      AL4_system.Stack_functions[1] = 7;
      AL4_system.SP_fun = 2;
      try
      {
        Assert.Equal(1, C_System_functions.M_Trace_levels());
        Assert.Equal("{Web_mak}.Main", C_System_functions.M_Trace_fun(0));
        Assert.Equal(7, C_System_functions.M_Trace_counter(0));
        // Asking past the last level gives "".
        Assert.Equal("", C_System_functions.M_Trace_fun(1));
      }
      finally { AL4_system.SP_fun = 0; }
      DynAByte from = new DynAByte();
      DynAByte to = new DynAByte();
      C_System_functions.M_Allocate_bytes(from, 2);
      C_System_functions.M_Allocate_bytes(to, 3);
      from.set_byte(0, 5);
      from.set_byte(1, 6);
      // Copying two bytes into three leaves the third byte at 0.
      C_System_functions.M_do_Copy_bytes(to, from);
      Assert.Equal(new byte[] { 5, 6, 0 }, new[] { to.get_byte(0), to.get_byte(1), to.get_byte(2) });
      ArrayInt ints = new ArrayInt(2);
      ArrayInt copy = new ArrayInt(1);
      ints.set_int(0, 8);
      ints.set_int(1, 9);
      // Copying two ints into a one-element array sets element 0 to 8, and reading index 1 gives
      // 0.
      C_System_functions.M_do_Copy_int(copy, ints);
      Assert.Equal(8, copy.get_int(0));
      Assert.Equal(0, copy.get_int(1));
    }
  }
}
