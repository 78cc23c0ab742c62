using System;
using AL4;

namespace AL4_project
{
  /// <summary>
  /// Mathematics functions; Main only sets the class up, the program calls none of them.
  /// </summary>
  public class C_Mathematics : AL4_object
  {
    /// <summary>Object instance0.</summary>
    public static C_Mathematics NoneObj_C_Mathematics;
    /// <summary>Object instance0.</summary>
    public static C_Mathematics DummyObj_C_Mathematics;

    public static void Do_init_fields(C_Mathematics Result)
    {
    }
    public static new Ref_obj New_nofields()
    {
      C_Mathematics Result = new C_Mathematics();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      // The caller owns the returned hard link and must release it.
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_Mathematics()
    {
      NoneObj_C_Mathematics = (C_Mathematics)New_nofields().Obj;
      NoneObj_C_Mathematics.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_Mathematics.Is_NONE_object = true;
      DummyObj_C_Mathematics = (C_Mathematics)New_nofields().Obj;
      // The NONE object writes to the dummy, not itself, so the dummy must be made first.
      NoneObj_C_Mathematics.write = DummyObj_C_Mathematics;
      // Both instances get a DO, so neither is left with a null one.
      NoneObj_C_Mathematics.DO  = new Noneclass_AL4_object(NoneObj_C_Mathematics);
      DummyObj_C_Mathematics.DO = new Noneclass_AL4_object(DummyObj_C_Mathematics);
    }
  }
}
