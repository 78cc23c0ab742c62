using System;
using AL4;

namespace AL4_project
{
  /// <summary>
  /// A stream in memory; Main only sets the class up, the program makes none.
  /// </summary>
  public class C_Memory_stream : AL4_object
  {
    /// <summary>Object instance0.</summary>
    public static C_Memory_stream NoneObj_C_Memory_stream;
    /// <summary>Object instance0.</summary>
    public static C_Memory_stream DummyObj_C_Memory_stream;

    public static void Do_init_fields(C_Memory_stream Result)
    {
    }
    public static new Ref_obj New_nofields()
    {
      C_Memory_stream Result = new C_Memory_stream();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      // The caller owns this hard link; nothing else holds the object yet.
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_Memory_stream()
    {
      NoneObj_C_Memory_stream = (C_Memory_stream)New_nofields().Obj;
      NoneObj_C_Memory_stream.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_Memory_stream.Is_NONE_object = true;
      DummyObj_C_Memory_stream = (C_Memory_stream)New_nofields().Obj;
      // Writes through the NONE object land on the dummy, which therefore must already exist.
      NoneObj_C_Memory_stream.write = DummyObj_C_Memory_stream;
      // DO is set only once both instances exist.
      NoneObj_C_Memory_stream.DO  = new Noneclass_AL4_object(NoneObj_C_Memory_stream);
      DummyObj_C_Memory_stream.DO = new Noneclass_AL4_object(DummyObj_C_Memory_stream);
    }
  }
}
