using System;

namespace AL4
{
  /// <summary>
  /// Runtime support for C_System_functions.
  /// </summary>
  public static class System_functions
  {
    /// <summary>
    /// When set, C_System_functions.M_Get_command_line returns it instead of the real command line.
    /// </summary>
    public static string test_command_line = "";
    public static int Get_count_param() { return AL4_system.System_parameters.Count; }
    /// <summary>
    /// The parameters as Main got them, from 0; out of range gives "".
    /// </summary>
    public static string Get_parameter(int index)
    { if (index < 0 || index >= AL4_system.System_parameters.Count) return "";
      return AL4_system.System_parameters[index];
    }
    /// <summary>
    /// null when the variable is not set.
    /// </summary>
    public static string Do_Get_environment_var(string name)
    { return Environment.GetEnvironmentVariable(name);
    }
    /// <summary>
    /// Starts the program without waiting for it and returns its process id.
    /// </summary>
    public static int Start_program(string app, string param, bool visible)
    { System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(app, param);
      info.CreateNoWindow = !visible;
      using (System.Diagnostics.Process started = System.Diagnostics.Process.Start(info)) return started.Id;
    }
  } // System_functions
} // namespace
