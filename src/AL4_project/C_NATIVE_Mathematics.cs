using System;
using AL4;

namespace AL4_project
{
  /// <summary>
  /// Native mathematics functions; Main only sets the class up, the program calls none of them.
  /// </summary>
  public class C_NATIVE_Mathematics : AL4_object
  {
    /// <summary>Object instance0.</summary>
    public static C_NATIVE_Mathematics NoneObj_C_NATIVE_Mathematics;
    /// <summary>Object instance0.</summary>
    public static C_NATIVE_Mathematics DummyObj_C_NATIVE_Mathematics;

    public static void Do_init_fields(C_NATIVE_Mathematics Result)
    {
    }
    public static new Ref_obj New_nofields()
    {
      C_NATIVE_Mathematics Result = new C_NATIVE_Mathematics();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      // The returned hard link is counted for the caller, who must release it.
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_NATIVE_Mathematics()
    {
      NoneObj_C_NATIVE_Mathematics = (C_NATIVE_Mathematics)New_nofields().Obj;
      NoneObj_C_NATIVE_Mathematics.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_NATIVE_Mathematics.Is_NONE_object = true;
      DummyObj_C_NATIVE_Mathematics = (C_NATIVE_Mathematics)New_nofields().Obj;
      // The NONE object writes to the dummy, so the dummy has to be made first.
      NoneObj_C_NATIVE_Mathematics.write = DummyObj_C_NATIVE_Mathematics;
      // Handlers are set only after both shared instances exist.
      NoneObj_C_NATIVE_Mathematics.DO  = new Noneclass_AL4_object(NoneObj_C_NATIVE_Mathematics);
      DummyObj_C_NATIVE_Mathematics.DO = new Noneclass_AL4_object(DummyObj_C_NATIVE_Mathematics);
    }
  }
}
