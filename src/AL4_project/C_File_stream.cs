/*
 * Opens a file as a read-only stream object built on C_Stream, and sets up the NONE and dummy
 * objects of this class. M_Read_file_stream makes the object and resets its fields through
 * C_Stream's Do_init_fields. It then opens the file with read and write sharing, so others can
 * keep the file open.
 */
using System;
using AL4;

namespace AL4_project
{
  public class C_File_stream : C_Stream
  {
    /// <summary>Object instance0.</summary>
    public static C_File_stream NoneObj_C_File_stream;
    /// <summary>Object instance0.</summary>
    public static C_File_stream DummyObj_C_File_stream;

    public static void Do_init_fields(C_File_stream Result)
    {
      C_Stream.Do_init_fields(Result);
    }
    public static new Ref_obj New_nofields()
    {
      C_File_stream Result = new C_File_stream();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_File_stream()
    {
      NoneObj_C_File_stream = (C_File_stream)New_nofields().Obj;
      NoneObj_C_File_stream.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_File_stream.Is_NONE_object = true;
      DummyObj_C_File_stream = (C_File_stream)New_nofields().Obj;
      NoneObj_C_File_stream.write = DummyObj_C_File_stream;
      // Erase on these two holders does nothing, because Noneclass_C_Stream overrides it with an
      // empty body.
      NoneObj_C_File_stream.DO  = new Noneclass_C_Stream(NoneObj_C_File_stream);
      DummyObj_C_File_stream.DO = new Noneclass_C_Stream(DummyObj_C_File_stream);
    }

    public override Ref_obj NONE_obj_instance() {
        return NoneObj_C_File_stream.hard_link;
    }

    // function M_Read_file_stream

    public static Ref_obj M_Read_file_stream(string X_Path)
    {
      // Opens the file for reading; the reference returned is already counted.
      C_File_stream Result = (C_File_stream)New_nofields().Obj;
      // This sets F_Encoding to 0, the system default; the reader is only made at the first read,
      // so the encoding can still be set or detected after opening.
      Do_init_fields(Result);
      // A path that cannot be opened throws here.
      Result.F_native = new System.IO.FileStream(X_Path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
      return Result.hard_link;
    }
  }
}
