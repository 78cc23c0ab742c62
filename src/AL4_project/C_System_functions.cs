using System;
using AL4;

namespace AL4_project
{
  public class Methods_C_System_functions : Methods_AL4_object
  {
    public Methods_C_System_functions(C_System_functions obj_this) { this.This_obj = obj_this;  }
    public Methods_C_System_functions () {}
  }

  public class C_System_functions : AL4_object
  {
    public Methods_C_System_functions Do
    {// exact name!
      get { return (Methods_C_System_functions)this.DO; }
    }

    public C_System_functions Write
    {
      get { return (C_System_functions)this.write; }
      set { this.write = value; }
    }

    public static int First_localize_item = 0;
    public static FixAStr DATA = new FixAStr(new string[] { "" });

    /// <summary>Object instance0.</summary>
    public static C_System_functions NoneObj_C_System_functions;
    /// <summary>Object instance0.</summary>
    public static C_System_functions DummyObj_C_System_functions;

    // =========================  FACTORIES  ==============================

    /// <summary>Create new naked Object C_System_functions with Allocation.</summary>
    public static Ref_obj New()
    {
      C_System_functions Result = new C_System_functions();
      // Factory tag 0 marks a fully initialised object, 2 one created without field
      // initialisation; the weak link always uses 1.
      Result.hard_link = new Ref_obj(Result,  0);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.Write = Result;
      Do_init_fields(Result);
      return Result.hard_link;// Ref_obj !!!!
    }
    /// <summary>Create new initializied Object C_System_functions with Allocation.</summary>
    public static void Do_init_fields(C_System_functions Result)
    {
    }
    /// <summary>Create new initializied Object C_System_functions with Allocation.</summary> 
    public static Ref_obj New_nofields()
    {
      C_System_functions Result = new C_System_functions();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.Write = Result;
      return Result.hard_link;// Ref_obj !!!!
    }
    /// <summary>Create new initializied Object C_System_functions with Allocation.</summary>
    public static Ref_obj New_owned(Ref_obj owner)
    {
      Ref_obj this_new = New();
      this_new.Obj.Owned_by(owner);
      return this_new;
    }
    // Class constructor
    public static void init_class_C_System_functions()
    {
      { // The block for objects and variables to be destroyed by C# compiler's destructor
        NoneObj_C_System_functions = (C_System_functions)New_nofields().Obj;
        // A count of -1 marks the NONE object so reference counting never frees it.
        NoneObj_C_System_functions.hard_link.Count = -1;// HugeObject protection from C#
        NoneObj_C_System_functions.Is_NONE_object = true;


        DummyObj_C_System_functions = (C_System_functions)New_nofields().Obj;
        // Writes through the NONE object are redirected to the dummy instance rather than to the
        // NONE object itself.
        NoneObj_C_System_functions.write = DummyObj_C_System_functions;
        NoneObj_C_System_functions.DO  = new Noneclass_C_System_functions(NoneObj_C_System_functions);
        DummyObj_C_System_functions.DO = new Noneclass_C_System_functions(DummyObj_C_System_functions);
        } // The block for objects and variables to be destroyed by C# compiler's destructor(end)  
    }

    //--- Object interface.

    /// <summary>Actual classes for virtual call.</summary>
    public override AL4_object NONE_base_obj() {
        return null;
    }
    public override Ref_obj NONE_obj_instance() {
        return NoneObj_C_System_functions.hard_link;
    }

    // function M_Constructor

    public C_System_functions () // Constructor !!! 
    {
      DO = new Methods_C_System_functions(this);
    }

    // function M_Dot_net_version

    public static string M_Dot_net_version()
    {
      string Result="";
      // top version
      Result = Environment.Version.ToString();
      return Result;
    }

    // function M_Windows_version

    public static string M_Windows_version()
    {
      string Result="";
      // top version
      Result = Environment.OSVersion.ToString();
      return Result;
    }

    // function M_TEST

    public static bool M_TEST()
    {
      bool Result=false;
      // test mode is ON
      Result = AL4_system.Is_TEST_stage();
      return Result;
    }

    // function M_Count_param

    public static int M_Count_param()
    {
      int Result=0;
      Result = System_functions.Get_count_param();
      return Result;
    }

    // function M_do_get_parameter

    public static string M_do_get_parameter(int X_Index)
    {
      string Result="";
      // Gets command line parameter as string.

      Result = System_functions.Get_parameter(X_Index);


      return Result;
    }

    // function M_Get_command_line

    public static string M_Get_command_line()
    {
      string Result="";
      // Gets command line as a string.
      if (System_functions.test_command_line != "") {
        Result = System_functions.test_command_line;
      }
      else {
        Result = Environment.CommandLine;
      }
      return Result;
    }

    // function M_Get_environment_var

    public static string M_Get_environment_var(string X_Name)
    {
      string Result="";
      // Get the value of environment variable X_Name

      {
      string R = System_functions.Do_Get_environment_var(X_Name);
      // Missing variables come back as an empty string, so callers cannot tell unset from
      // set-to-empty.
      if (R == null) { R=""; }
      Result = R;
      }

      return Result;
    }

    // function M_Get_working_dir

    public static string M_Get_working_dir()
    {
      string Result="";
      // Gets the working directory.
      Result = System.IO.Directory.GetCurrentDirectory() + '\\';
      return Result;
    }

    // function M_argument_0

    public static string M_argument_0()
    {
      string Result="";
      // This returns the absolute path including a program run file name.
      Result = System.Environment.GetCommandLineArgs()[0];
      return Result;
    }

    // function M_do_get_temp_dir

    public static string M_do_get_temp_dir()
    {
      string Result="";
      // Gets the temporary directory. Uses WINDOWS functions.
      // When this directory does not exist yet, the function will
      // create it.
      Result = System.IO.Path.GetTempPath();
      // GetTempPath should have already created the directory.
      return Result;
    }

    // function M_Get_special_dir

    public static string M_Get_special_dir(int X_Sp)
    {
      string Result="";
      // Gets the special directory specified by X_Sp.
      // See SpecialFolder enumeration for possible values.
      // http://msdn.microsoft.com/en-us/library/system.environment.specialfolder.aspx
      Result = System.Environment.GetFolderPath((System.Environment.SpecialFolder)X_Sp);
      return Result;
    }

    // function M_execute_program_LOCAL

    public static string M_execute_program_LOCAL(string X_App, string X_Param, int X_Redirect)
    {
      string Result="";
      // Executes a program and waits until execution has finished (by default).
      string S_loc=""; // Common variable for assignement !!!

      try
      {
        // Declare and instantiate an instance of the Process class.
        using System.Diagnostics.Process Proc = new System.Diagnostics.Process();
        Proc.StartInfo.FileName = X_App;
        Proc.StartInfo.Arguments = X_Param;
        if (X_Redirect != 0) // if there is redirection
        {
          // Set the StartInfo's UseShellExecute to false allows redirect StandardOutput and StandardError
          Proc.StartInfo.UseShellExecute = false; // required flag for redirect
          // X_Redirect is a bit mask: bit 1 captures standard output, bit 2 captures standard
          // error. For example, 3 captures both and 2 captures only errors. Any nonzero value
          // takes this branch, even one with neither bit set.
          Proc.StartInfo.RedirectStandardOutput = ( (X_Redirect & 1) != 0);
          Proc.StartInfo.RedirectStandardError = ( (X_Redirect & 2) != 0);
          // Both streams are drained before WaitForExit; waiting first could block when the child
          // fills a pipe buffer that nobody reads.
          Proc.Start();
          // Read the redirected streams first and then wait. Standard error is read beside standard
          // output, so neither pipe fills while the other is read.
          System.Threading.Tasks.Task<string> Err_read = null;
          if ( (X_Redirect & 2) != 0 ) // redirect err
            {Err_read = Proc.StandardError.ReadToEndAsync();}
          string Std_read = "";
          if ( (X_Redirect & 1) != 0 ) // redirect std
            {if (! Proc.StandardOutput.EndOfStream) {Std_read=Proc.StandardOutput.ReadToEnd();}}
          // Error text always comes first in the result, ahead of normal output.
          if (Err_read != null) {S_loc+=Err_read.Result;}
          S_loc+=Std_read;
          // Wait until process has finished if reads the stuff
          Proc.WaitForExit();
          return S_loc;// return process redirect output
        } 
        else // With no redirect use shell exec and wait for exit.
        {
          // Without redirection the start info is replaced, so the program runs through cmd.exe /c
          // with the application and parameters joined by one space. TrimEnd drops the trailing
          // space left by an empty X_Param, giving "cmd.exe /c app" rather than "app ".
          Proc.StartInfo = new System.Diagnostics.ProcessStartInfo(
            "cmd.exe","/c " + (X_App +" "+ X_Param).TrimEnd(null));
          Proc.Start();
          // Wait until process has finished.
          Proc.WaitForExit();
          // The non-redirect path always returns an empty string once the process exits; callers
          // cannot see its output or exit code.
          Result = "";
        }
      } // try
      catch (Exception E) 
      {
        S_loc += "\r\n"+E.Message;
        return S_loc;
      }
      return Result;
    }

    // function M_start_process

    public static int M_start_process(string X_App, string X_Param, bool X_Visible)
    {
      int Result=0;
      // Runs a program possibly with parameters and returns PID
      try
      {
        // A failure to start is reported as 0 instead of an exception, so callers must treat 0 as
        // "no process".
        Result = System_functions.Start_program(X_App,X_Param,X_Visible);
      }
      catch { Result = 0; }
      return Result;
    }

    // function M_Stop_if_test 

    public static void M_Stop_if_test(string X_T)
    {
      // Checks for path or file name in test mode. Must contain "test" substring !!
      if (!M_TEST()) {return;}
      // The check is case-insensitive after lowering, so "Test" or "TEST" anywhere in the path
      // also passes.
      if (C_String_functions.M_Lower(X_T).Contains("test")) {return;}
      // Outside test mode the method returned earlier; here the name lacks "test", so execution is
      // halted.
      AL4_system.STOP("In test mode files can not be changed unless these have 'test' substring in a name or a path");
    }

    // procedure M_Allocate_bytes 

    public static void M_Allocate_bytes(ArrayByte X_Buffer, int X_Size)
    {
      ((DynAByte)X_Buffer).Reallocate(X_Size);
    }

    // function M_Trace_levels

    public static int M_Trace_levels()
    {
      int Result=0;
      Result = AL4_system.Get_trace_levels();
      return Result;
    }

    // function M_Trace_fun

    public static string M_Trace_fun(int X_Level)
    {
      string Result="";
      Result = AL4_system.Get_trace_fun(X_Level);
      return Result;
    }

    // function M_Trace_counter

    public static int M_Trace_counter(int X_Level)
    {
      int Result=0;
      // The trace counter is narrowed to int; values outside the int range would not survive the
      // cast.
      Result = (int)AL4_system.Get_trace_counter(X_Level);
      return Result;
    }

    // procedure M_do_Copy_bytes 

    public static void M_do_Copy_bytes(ArrayByte X_Dest, ArrayByte X_Source)
    {
      // copy bytes
      for (int i=0; i<X_Source.Count; i++)
        X_Dest.set_byte(i, X_Source.get_byte(i));
    }

    // procedure M_do_Copy_int 

    public static void M_do_Copy_int(ArrayInt X_Dest, ArrayInt X_Source)
    {
      // copy ints
      for (int i=0; i<X_Source.Count; i++)
        X_Dest.set_int(i, X_Source.get_int(i));
    }
  }

}

namespace AL4_project {
  public class Noneclass_C_System_functions : Methods_C_System_functions {
  public Noneclass_C_System_functions (C_System_functions obj_this) : base(obj_this){}
    public override void Erase()
    {
    }
}



}
