/*
 * Sets up the date and time class and its nested structure, each with a NONE object and a dummy
 * object made once by its init_class method. New_nofields builds an object whose hard link starts
 * at a count of 2 and whose weak link starts at 1, with write pointing at the object itself. The
 * NONE object instead gets a hard count of -1, and its write points at the dummy, so the dummy has
 * to be made first.
 */
using System;
using AL4;

namespace AL4_project
{
  /// <summary>
  /// Date and time functions; Main only sets the class up, the program calls none of them.
  /// </summary>
  public class C_Date_time : AL4_object
  {
    /// <summary>Object instance0.</summary>
    public static C_Date_time NoneObj_C_Date_time;
    /// <summary>Object instance0.</summary>
    public static C_Date_time DummyObj_C_Date_time;

    public static void Do_init_fields(C_Date_time Result)
    {
    }
    public static new Ref_obj New_nofields()
    {
      C_Date_time Result = new C_Date_time();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_Date_time()
    {
      NoneObj_C_Date_time = (C_Date_time)New_nofields().Obj;
      // -1 sets the NONE object apart from the count of 2 that every new object starts with.
      NoneObj_C_Date_time.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_Date_time.Is_NONE_object = true;
      DummyObj_C_Date_time = (C_Date_time)New_nofields().Obj;
      NoneObj_C_Date_time.write = DummyObj_C_Date_time;
      // Only the class gets these method holders; init_class_St_date_time sets no DO for its NONE
      // and dummy pair.
      NoneObj_C_Date_time.DO  = new Noneclass_AL4_object(NoneObj_C_Date_time);
      DummyObj_C_Date_time.DO = new Noneclass_AL4_object(DummyObj_C_Date_time);
    }

    /// <summary>
    /// A date and time; Main only sets the structure up.
    /// </summary>
    public class St_date_time : AL4_object
    {
      public static St_date_time NoneObj_St_date_time;
      public static St_date_time DummyObj_St_date_time;

      public static void Do_init_fields(St_date_time Result)
      {
      }
      public static new Ref_obj New_nofields()
      {
        St_date_time Result = new St_date_time();
        Result.hard_link = new Ref_obj(Result,  2);
        Result.weak_link = new Ref_obj(Result,  1);
        Result.write = Result;
        return Result.hard_link;
      }
      public static void init_class_St_date_time()
      {
        NoneObj_St_date_time = (St_date_time)New_nofields().Obj;
        NoneObj_St_date_time.hard_link.Count = -1;
        NoneObj_St_date_time.Is_NONE_object = true;
        DummyObj_St_date_time = (St_date_time)New_nofields().Obj;
        NoneObj_St_date_time.write = DummyObj_St_date_time;
      }
    }
  }
}
