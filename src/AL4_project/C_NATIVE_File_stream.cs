using System;
using AL4;

namespace AL4_project
{
  /// <summary>
  /// Native file stream functions; Main only sets the class up, the program calls none of them.
  /// </summary>
  public class C_NATIVE_File_stream : AL4_object
  {
    /// <summary>Object instance0.</summary>
    public static C_NATIVE_File_stream NoneObj_C_NATIVE_File_stream;
    /// <summary>Object instance0.</summary>
    public static C_NATIVE_File_stream DummyObj_C_NATIVE_File_stream;

    public static void Do_init_fields(C_NATIVE_File_stream Result)
    {
    }
    public static new Ref_obj New_nofields()
    {
      C_NATIVE_File_stream Result = new C_NATIVE_File_stream();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      // The returned hard link is counted for the caller.
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_NATIVE_File_stream()
    {
      NoneObj_C_NATIVE_File_stream = (C_NATIVE_File_stream)New_nofields().Obj;
      NoneObj_C_NATIVE_File_stream.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_NATIVE_File_stream.Is_NONE_object = true;
      DummyObj_C_NATIVE_File_stream = (C_NATIVE_File_stream)New_nofields().Obj;
      // Only the NONE object's write link points elsewhere; the dummy still writes to itself.
      NoneObj_C_NATIVE_File_stream.write = DummyObj_C_NATIVE_File_stream;
      // Both shared instances get a NONE handler, so neither has a null DO.
      NoneObj_C_NATIVE_File_stream.DO  = new Noneclass_AL4_object(NoneObj_C_NATIVE_File_stream);
      DummyObj_C_NATIVE_File_stream.DO = new Noneclass_AL4_object(DummyObj_C_NATIVE_File_stream);
    }
  }
}
