/*
 * Sets up the native string functions class, which has no fields.
 * init_class_C_NATIVE_String_functions makes its NONE object and a dummy through New_nofields.
 * New_nofields starts each hard link at a count of 2 and each weak link at 1.
 */
using System;
using AL4;

namespace AL4_project
{
  /// <summary>
  /// Native string functions; Main only sets the class up, the program calls none of them.
  /// </summary>
  public class C_NATIVE_String_functions : AL4_object
  {
    /// <summary>Object instance0.</summary>
    public static C_NATIVE_String_functions NoneObj_C_NATIVE_String_functions;
    /// <summary>Object instance0.</summary>
    public static C_NATIVE_String_functions DummyObj_C_NATIVE_String_functions;

    public static void Do_init_fields(C_NATIVE_String_functions Result)
    {
    }
    public static new Ref_obj New_nofields()
    {
      C_NATIVE_String_functions Result = new C_NATIVE_String_functions();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_NATIVE_String_functions()
    {
      NoneObj_C_NATIVE_String_functions = (C_NATIVE_String_functions)New_nofields().Obj;
      // Only the NONE object gets -1; the dummy keeps the 2 it was made with.
      NoneObj_C_NATIVE_String_functions.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_NATIVE_String_functions.Is_NONE_object = true;
      DummyObj_C_NATIVE_String_functions = (C_NATIVE_String_functions)New_nofields().Obj;
      // New_nofields points write at the object itself, but the NONE object's write is repointed
      // at the dummy, so the dummy must be made first.
      NoneObj_C_NATIVE_String_functions.write = DummyObj_C_NATIVE_String_functions;
      NoneObj_C_NATIVE_String_functions.DO  = new Noneclass_AL4_object(NoneObj_C_NATIVE_String_functions);
      DummyObj_C_NATIVE_String_functions.DO = new Noneclass_AL4_object(DummyObj_C_NATIVE_String_functions);
    }
  }
}
