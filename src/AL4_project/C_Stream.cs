using System;
using System.Text;
using AL4;

namespace AL4_project
{
  public class Methods_C_Stream : Methods_AL4_object
  {
    public C_Stream THIS {
      get { return (C_Stream)this.This_obj; }
    }
    public Methods_C_Stream(C_Stream obj_this) { this.This_obj = obj_this;  }
    public Methods_C_Stream () {}

    /// <summary>
    /// Recognises a byte-order mark at the start, takes its encoding and skips it.
    /// </summary>
    public virtual void M_Detect_encoding()
    {
      C_Stream S = (C_Stream)THIS.hard_link.Obj;
      if (S.F_native == null || S.F_reader != null) {return;}
      byte[] B = new byte[4];
      S.F_native.Position = 0;
      int N = S.F_native.Read(B, 0, 4);
      int Bom = 0;
      if (N >= 4 && B[0] == 0xFF && B[1] == 0xFE && B[2] == 0 && B[3] == 0) {Bom = 4; S.F_Encoding = 6;}
      else if (N >= 3 && B[0] == 0xEF && B[1] == 0xBB && B[2] == 0xBF) {Bom = 3; S.F_Encoding = 2;}
      else if (N >= 2 && B[0] == 0xFF && B[1] == 0xFE) {Bom = 2; S.F_Encoding = 3;}
      else if (N >= 2 && B[0] == 0xFE && B[1] == 0xFF) {Bom = 2; S.F_Encoding = 4;}
      S.F_native.Position = Bom;
    }

    /// <summary>
    /// Takes C_Text_file's encoding codes (2 = UTF-8) for the lines still to be read.
    /// </summary>
    public virtual void M_Set_encoding(byte X_Encoding)
    {
      ((C_Stream)THIS.hard_link.Obj).F_Encoding = X_Encoding;
    }

    /// <summary>
    /// The length in bytes.
    /// </summary>
    public virtual long M_Size()
    {
      C_Stream S = (C_Stream)THIS.hard_link.Obj;
      if (S.F_native == null) {return 0;}
      return S.F_native.Length;
    }

    /// <summary>
    /// True once all is read (or the stream is closed).
    /// </summary>
    public virtual bool M_Ended()
    {
      C_Stream S = (C_Stream)THIS.hard_link.Obj;
      if (S.F_native == null) {return true;}
      return S.Reader().EndOfStream;
    }

    /// <summary>
    /// The next line without its CR/LF; "" when ended.
    /// </summary>
    public virtual string M_Get_line()
    {
      C_Stream S = (C_Stream)THIS.hard_link.Obj;
      if (S.F_native == null) {return "";}
      string L = S.Reader().ReadLine();
      if (L == null) {return "";}
      return L;
    }

    public virtual void M_Close()
    {
      C_Stream S = (C_Stream)THIS.hard_link.Obj;
      if (S.F_reader != null) {S.F_reader.Dispose();}
      if (S.F_native != null) {S.F_native.Dispose();}
      S.F_reader = null;
      S.F_native = null;
    }

    /// <summary>
    /// The stream is closed when its last reference goes.
    /// </summary>
    public override void DESTRUCT()
    {
      M_Close();
      base.DESTRUCT();
    }
  }

  public class C_Stream : AL4_object
  {
    public Methods_C_Stream Do
    {// exact name!
      get { return (Methods_C_Stream)this.DO; }
    }

    public byte F_Encoding; // Encoding constant, as in C_Text_file
    public System.IO.Stream F_native; // null once closed
    public System.IO.StreamReader F_reader; // made at the first read, with the encoding set then

    /// <summary>Object instance0.</summary>
    public static C_Stream NoneObj_C_Stream;
    /// <summary>Object instance0.</summary>
    public static C_Stream DummyObj_C_Stream;

    public static void Do_init_fields(C_Stream Result)
    {
      Result.F_Encoding = 0;// Default encoding on your system
    }
    public static new Ref_obj New_nofields()
    {
      C_Stream Result = new C_Stream();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.write = Result;
      return Result.hard_link;// Ref_obj !!!!
    }
    // Class constructor
    public static void init_class_C_Stream()
    {
      NoneObj_C_Stream = (C_Stream)New_nofields().Obj;
      NoneObj_C_Stream.hard_link.Count = -1;// HugeObject protection from C#
      NoneObj_C_Stream.Is_NONE_object = true;
      DummyObj_C_Stream = (C_Stream)New_nofields().Obj;
      NoneObj_C_Stream.write = DummyObj_C_Stream;
      NoneObj_C_Stream.DO  = new Noneclass_C_Stream(NoneObj_C_Stream);
      DummyObj_C_Stream.DO = new Noneclass_C_Stream(DummyObj_C_Stream);
    }

    public override Ref_obj NONE_obj_instance() {
        return NoneObj_C_Stream.hard_link;
    }

    public C_Stream () // Constructor !!! 
    {
      DO = new Methods_C_Stream(this);
    }

    private static readonly Encoding[] Encodings = {
      Encoding.Default, Encoding.ASCII, Encoding.UTF8, Encoding.Unicode,
      Encoding.BigEndianUnicode, Encoding.UTF7, Encoding.UTF32 };

    public System.IO.StreamReader Reader()
    {
      if (F_reader == null) {
        Encoding E = F_Encoding < Encodings.Length ? Encodings[F_Encoding] : Encoding.Default;
        F_reader = new System.IO.StreamReader(F_native, E, false);
      }
      return F_reader;
    }
  }
}

namespace AL4_project {
  public class Noneclass_C_Stream : Methods_C_Stream {
  public Noneclass_C_Stream (C_Stream obj_this) : base(obj_this){}
    public override void Erase()
    {
    }
}
}
