using System;
using AL4;

namespace AL4_project
{
  /// <summary>
  /// Native date and time functions; Main only sets the class up, the program calls none of them.
  /// </summary>
  public class C_NATIVE_Date_time : AL4_object
  {
    /// <summary>Object instance0.</summary>
    public static C_NATIVE_Date_time NoneObj_C_NATIVE_Date_time;
    /// <summary>Object instance0.</summary>
    public static C_NATIVE_Date_time DummyObj_C_NATIVE_Date_time;

    public static void Do_init_fields(C_NATIVE_Date_time Result)
    {
    }
    public static new Ref_obj New_nofields()
    {
      C_NATIVE_Date_time Result = new C_NATIVE_Date_time();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      // The caller owns the returned hard link and must release it.
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_NATIVE_Date_time()
    {
      NoneObj_C_NATIVE_Date_time = (C_NATIVE_Date_time)New_nofields().Obj;
      NoneObj_C_NATIVE_Date_time.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_NATIVE_Date_time.Is_NONE_object = true;
      DummyObj_C_NATIVE_Date_time = (C_NATIVE_Date_time)New_nofields().Obj;
      // Needs the dummy made on the line above; the NONE object writes to it.
      NoneObj_C_NATIVE_Date_time.write = DummyObj_C_NATIVE_Date_time;
      // Handlers are set last, after both instances exist.
      NoneObj_C_NATIVE_Date_time.DO  = new Noneclass_AL4_object(NoneObj_C_NATIVE_Date_time);
      DummyObj_C_NATIVE_Date_time.DO = new Noneclass_AL4_object(DummyObj_C_NATIVE_Date_time);
    }
  }
}
