using System;
using AL4;

namespace AL4_project
{
  public class C_File_path : AL4_object
  {
    /// <summary>Object instance0.</summary>
    public static C_File_path NoneObj_C_File_path;
    /// <summary>Object instance0.</summary>
    public static C_File_path DummyObj_C_File_path;

    // =========================  FACTORIES  ==============================

    /// <summary>Create new initializied Object C_File_path with Allocation.</summary>
    public static void Do_init_fields(C_File_path Result)
    {
    }
    /// <summary>Create new initializied Object C_File_path with Allocation.</summary> 
    public static new Ref_obj New_nofields()
    {
      C_File_path Result = new C_File_path();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_File_path()
    {
      NoneObj_C_File_path = (C_File_path)New_nofields().Obj;
      NoneObj_C_File_path.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_File_path.Is_NONE_object = true;
      DummyObj_C_File_path = (C_File_path)New_nofields().Obj;
      NoneObj_C_File_path.write = DummyObj_C_File_path;
      NoneObj_C_File_path.DO  = new Noneclass_AL4_object(NoneObj_C_File_path);
      DummyObj_C_File_path.DO = new Noneclass_AL4_object(DummyObj_C_File_path);
    }

    /// <summary>
    /// A file's details; Main only sets the structure up.
    /// </summary>
    public class St_file_detail : AL4_object
    {
      public static St_file_detail NoneObj_St_file_detail;
      public static St_file_detail DummyObj_St_file_detail;

      public static void Do_init_fields(St_file_detail Result)
      {
      }
      public static new Ref_obj New_nofields()
      {
        St_file_detail Result = new St_file_detail();
        Result.hard_link = new Ref_obj(Result,  2);
        Result.weak_link = new Ref_obj(Result,  1);
        Result.write = Result;
        return Result.hard_link;
      }
      public static void init_class_St_file_detail()
      {
        NoneObj_St_file_detail = (St_file_detail)New_nofields().Obj;
        NoneObj_St_file_detail.hard_link.Count = -1;
        NoneObj_St_file_detail.Is_NONE_object = true;
        DummyObj_St_file_detail = (St_file_detail)New_nofields().Obj;
        NoneObj_St_file_detail.write = DummyObj_St_file_detail;
      }
    }

    // The code was written for Windows: both / and \ end a folder's name in a path. The file
    // functions pass the path on as it is, as C_Text_file does.
    private static int last_separator(string X_Path)
    {
      return X_Path.LastIndexOfAny(new char[] {'/', '\\'});
    }

    // function M_Exists

    public static bool M_Exists(string X_Path)
    {
      return System.IO.File.Exists(X_Path);
    }

    // function M_Directory_exists

    public static bool M_Directory_exists(string X_Path)
    {
      return System.IO.Directory.Exists(X_Path);
    }

    // function M_Extract_path

    public static string M_Extract_path(string X_Path)
    {
      // The folder part with its trailing separator, "" for a bare name.
      return X_Path.Substring(0, last_separator(X_Path) + 1);
    }

    // function M_Extract_file_name

    public static string M_Extract_file_name(string X_Path)
    {
      return X_Path.Substring(last_separator(X_Path) + 1);
    }

    // function M_Change_ext

    public static string M_Change_ext(string X_Path, string X_Ext)
    {
      // Replaces the extension of the name part; "" removes it, and a name without one gets it.
      int Dot = X_Path.LastIndexOf('.');
      if (Dot <= last_separator(X_Path)) {return X_Path + X_Ext;}
      return X_Path.Substring(0, Dot) + X_Ext;
    }

    // procedure M_Catalog

    public static void M_Catalog(string X_Dir, ArrayStr X_List)
    {
      // Adds the names of the files in X_Dir, in ordinal order.
      string[] Files = System.IO.Directory.GetFiles(X_Dir);
      for (int i = 0; i < Files.Length; i++) {Files[i] = System.IO.Path.GetFileName(Files[i]);}
      Array.Sort(Files, StringComparer.Ordinal);
      foreach (string Name in Files) {X_List.Add(Name);}
    }

    // procedure M_Create_dir

    public static void M_Create_dir(string X_Path)
    {
      System.IO.Directory.CreateDirectory(X_Path);
    }

    // function M_Copy_file

    public static bool M_Copy_file(string X_From, string X_To)
    {
      // An existing X_To is overwritten.
      try
      {
        System.IO.File.Copy(X_From, X_To, true);
        return true;
      }
      catch { return false; }
    }

    // function M_Delete_file

    public static bool M_Delete_file(string X_Path)
    {
      try
      {
        System.IO.File.Delete(X_Path);
        return true;
      }
      catch { return false; }
    }
  }
}
