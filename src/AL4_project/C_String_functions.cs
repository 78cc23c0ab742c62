using System;
using AL4;

namespace AL4_project
{
  public class C_String_functions : AL4_object
  {
    /// <summary>Object instance0.</summary>
    public static C_String_functions NoneObj_C_String_functions;
    /// <summary>Object instance0.</summary>
    public static C_String_functions DummyObj_C_String_functions;

    // =========================  FACTORIES  ==============================

    /// <summary>Create new initializied Object C_String_functions with Allocation.</summary>
    public static void Do_init_fields(C_String_functions Result)
    {
    }
    /// <summary>Create new initializied Object C_String_functions with Allocation.</summary> 
    public static new Ref_obj New_nofields()
    {
      C_String_functions Result = new C_String_functions();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_String_functions()
    {
      NoneObj_C_String_functions = (C_String_functions)New_nofields().Obj;
      NoneObj_C_String_functions.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_String_functions.Is_NONE_object = true;
      DummyObj_C_String_functions = (C_String_functions)New_nofields().Obj;
      NoneObj_C_String_functions.write = DummyObj_C_String_functions;
      NoneObj_C_String_functions.DO  = new Noneclass_AL4_object(NoneObj_C_String_functions);
      DummyObj_C_String_functions.DO = new Noneclass_AL4_object(DummyObj_C_String_functions);
    }

    // function M_Lower

    public static string M_Lower(string X_S)
    {
      return AL4_system.ToLower1(X_S);
    }

    // function M_Upper

    public static string M_Upper(string X_S)
    {
      return AL4_system.ToUpper1(X_S);
    }

    // function M_Trim

    public static string M_Trim(string X_S)
    {
      return X_S.Trim();
    }

    // function M_Trailing_slash

    public static string M_Trailing_slash(string X_S)
    {
      // Adds the system's path separator unless the text already ends with / or \; an empty text
      // gets one too.
      if (X_S.EndsWith("/") || X_S.EndsWith("\\")) {return X_S;}
      return X_S + System.IO.Path.DirectorySeparatorChar;
    }

    // function M_Find_from

    public static int M_Find_from(string X_S, int X_From, string X_Pattern)
    {
      // Index of X_Pattern at or after X_From, -1 if none.
      if (X_From < 0) {X_From = 0;}
      if (X_From > X_S.Length) {return -1;}
      return X_S.IndexOf(X_Pattern, X_From, StringComparison.Ordinal);
    }

    // procedure M_Split

    public static void M_Split(ArrayStr X_List, string X_S, string X_Sep)
    {
      // Appends the parts of X_S between the separators to X_List.
      foreach (string Part in X_S.Split(X_Sep)) {X_List.Add(Part);}
    }

    // function M_Starting

    public static bool M_Starting(string X_S, string X_Start)
    {
      return X_S.StartsWith(X_Start, StringComparison.Ordinal);
    }

    // function M_Ending

    public static bool M_Ending(string X_S, string X_End)
    {
      return X_S.EndsWith(X_End, StringComparison.Ordinal);
    }

    // function M_Replace

    public static string M_Replace(string X_S, string X_From, string X_To)
    {
      // Replaces the first occurrence only.
      int P = X_From == "" ? -1 : X_S.IndexOf(X_From, StringComparison.Ordinal);
      if (P < 0) {return X_S;}
      return X_S.Substring(0, P) + X_To + X_S.Substring(P + X_From.Length);
    }

    // function M_Replace_all

    public static string M_Replace_all(string X_S, string X_From, string X_To)
    {
      if (X_From == "") {return X_S;}
      return X_S.Replace(X_From, X_To, StringComparison.Ordinal);
    }

    // function M_Replace_all_no_case

    public static string M_Replace_all_no_case(string X_S, string X_From, string X_To)
    {
      if (X_From == "") {return X_S;}
      return X_S.Replace(X_From, X_To, StringComparison.OrdinalIgnoreCase);
    }

    // function M_Remove_starting

    public static string M_Remove_starting(string X_S, string X_Start)
    {
      if (!M_Starting(X_S, X_Start)) {return X_S;}
      return X_S.Substring(X_Start.Length);
    }

    // function M_Like

    public static bool M_Like(string X_S, string X_Pattern)
    {
      // % stands for any run of characters, ? for one character; the whole string must match.
      string Rx = "^" + System.Text.RegularExpressions.Regex.Escape(X_Pattern).Replace("%", ".*").Replace("\\?", ".") + "$";
      return System.Text.RegularExpressions.Regex.IsMatch(X_S, Rx, System.Text.RegularExpressions.RegexOptions.Singleline);
    }
  }
}
