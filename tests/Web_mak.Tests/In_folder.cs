using System;
using System.IO;
using AL4;
using AL4_project;
using Xunit;

// The program's state is static and it waits on Console.ReadLine: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Web_mak.Tests
{
  /// <summary>
  /// Each test runs in a new temporary folder, made current, so that the paths it gives are
  /// relative.
  /// </summary>
  public abstract class In_folder : IDisposable
  {
    private readonly string old_dir = Directory.GetCurrentDirectory();
    protected readonly string Dir = Directory.CreateTempSubdirectory("web_mak").FullName;

    protected In_folder() { Directory.SetCurrentDirectory(Dir); }

    public void Dispose()
    {
      Directory.SetCurrentDirectory(old_dir);
      Directory.Delete(Dir, true);
    }

    protected static void Page(string path, params string[] lines)
    {
      Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
      File.WriteAllText(path, string.Join("\n", lines) + "\n");
    }

    /// <summary>
    /// Starts the program at its entry point with this command line after the program's name and
    /// an empty Console.In; returns what it printed.
    /// </summary>
    protected static string Run(string args)
    {
      TextWriter out_before = Console.Out;
      StringWriter printed = new StringWriter();
      System_functions.test_command_line = "Web_mak " + args;
      Console.SetOut(printed);
      Console.SetIn(new StringReader(""));
      try { typeof(C_Web_mak).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }); }
      finally
      {
        Console.SetOut(out_before);
        System_functions.test_command_line = "";
      }
      return printed.ToString();
    }
  }
}
