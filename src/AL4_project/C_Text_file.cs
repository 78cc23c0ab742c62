using System;
using System.Text;
using AL4;

namespace AL4_project
{
  public class Methods_C_Text_file : Methods_AL4_object
  {
    public C_Text_file THIS {
      get { return (C_Text_file)this.This_obj; }
    }
    public Methods_C_Text_file(C_Text_file obj_this) { this.This_obj = obj_this;  }
    public Methods_C_Text_file () {}

    public virtual bool M_Load(ArrayStr X_Lines)
    {
      bool Result=false;
      // Fields are read through hard_link.Obj, so the call works on the linked object even when
      // THIS is a wrapper.
      Result = C_Text_file.M_do_Load(((C_Text_file)THIS.hard_link.Obj).F_Path, X_Lines, ((C_Text_file)THIS.hard_link.Obj).F_Encoding);
      return Result;
    }

    public virtual bool M_Save(ArrayStr X_Lines)
    {
      bool Result=false;
      // Saving is blocked in test mode unless the path contains "test"; loading has no such check.
      C_System_functions.M_Stop_if_test(((C_Text_file)THIS.hard_link.Obj).F_Path);
      Result = C_Text_file.M_do_Save(((C_Text_file)THIS.hard_link.Obj).F_Path, X_Lines, ((C_Text_file)THIS.hard_link.Obj).F_Encoding, ((C_Text_file)THIS.hard_link.Obj).F_Line_end);
      return Result;
    }

  }

  public class C_Text_file : AL4_object
  {
    public Methods_C_Text_file Do
    {// exact name!
      get { return (Methods_C_Text_file)this.DO; }
    }

    public C_Text_file Write
    {
      get { return (C_Text_file)this.write; }
      set { this.write = value; }
    }

    public static int First_localize_item = 0;
    public static FixAStr DATA = new FixAStr(new string[] { "" });
    public byte F_Encoding; // Encoding constant
    public string F_Path = "";// empty string
    public string F_Line_end = ""; // '\r'+'\n'

    /// <summary>Object instance0.</summary>
    public static C_Text_file NoneObj_C_Text_file;
    /// <summary>Object instance0.</summary>
    public static C_Text_file DummyObj_C_Text_file;

    // =========================  FACTORIES  ==============================

    /// <summary>Create new naked Object C_Text_file with Allocation.</summary>
    public static Ref_obj New()
    {
      C_Text_file Result = new C_Text_file();
      Result.hard_link = new Ref_obj(Result,  0);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.Write = Result;
      Do_init_fields(Result);
      return Result.hard_link;// Ref_obj !!!!
    }
    /// <summary>Create new initializied Object C_Text_file with Allocation.</summary>
    public static void Do_init_fields(C_Text_file Result)
    {
      Result.F_Path = "";// empty string
      // Encoding codes: 0 system default, 1 ASCII, 2 UTF-8, 3 UTF-16 LE, 4 UTF-16 BE, 5 UTF-7, 6
      // UTF-32. Other values fall back to the reader or writer default.
      Result.F_Encoding = 0;// Default encoding on your system
      Result.F_Line_end = "\r\n";
    }
    /// <summary>Create new initializied Object C_Text_file with Allocation.</summary> 
    public static Ref_obj New_nofields()
    {
      C_Text_file Result = new C_Text_file();
      Result.hard_link = new Ref_obj(Result,  2);
      Result.weak_link = new Ref_obj(Result,  1);

      Result.Write = Result;
      return Result.hard_link;// Ref_obj !!!!
    }
    /// <summary>Create new initializied Object C_Text_file with Allocation.</summary>
    public static Ref_obj New_owned(Ref_obj owner)
    {
      Ref_obj this_new = New();
      this_new.Obj.Owned_by(owner);
      return this_new;
    }
    // Class constructor
    public static void init_class_C_Text_file()
    {
      { // The block for objects and variables to be destroyed by C# compiler's destructor
        NoneObj_C_Text_file = (C_Text_file)New_nofields().Obj;
        NoneObj_C_Text_file.hard_link.Count = -1;// HugeObject protection from C#
        NoneObj_C_Text_file.Is_NONE_object = true;


        DummyObj_C_Text_file = (C_Text_file)New_nofields().Obj;
        NoneObj_C_Text_file.write = DummyObj_C_Text_file;
        NoneObj_C_Text_file.DO  = new Noneclass_C_Text_file(NoneObj_C_Text_file);
        DummyObj_C_Text_file.DO = new Noneclass_C_Text_file(DummyObj_C_Text_file);
        } // The block for objects and variables to be destroyed by C# compiler's destructor(end)  
    }

    //--- Object interface.

    /// <summary>Actual classes for virtual call.</summary>
    public override AL4_object NONE_base_obj() {
        return null;
    }
    public override Ref_obj NONE_obj_instance() {
        return NoneObj_C_Text_file.hard_link;
    }

    // function M_Constructor

    public C_Text_file () // Constructor !!! 
    {
      DO = new Methods_C_Text_file(this);
    }

    // function M_do_Load 

    public static bool M_do_Load(string X_Path, ArrayStr X_Lines, byte X_Encoding)
    {
      // Loads all lines of the file into a dynamic array.
      if (X_Path == "") {return false;}
      string S;
      System.Text.Encoding myEncoding;
      System.IO.StreamReader myFile;
      try
      {
        // A missing file returns false without touching X_Lines; lines are appended, so existing
        // entries remain.
        if (!System.IO.File.Exists(X_Path)) {return false;}
        myFile = null;
        myEncoding = null;
        // Select the encoding scheme
        switch (X_Encoding) {
          case 0: myEncoding = System.Text.Encoding.Default;          break; 
          case 1: myEncoding = System.Text.Encoding.ASCII;            break;
          case 2: myEncoding = System.Text.Encoding.UTF8;             break;
          case 3: myEncoding = System.Text.Encoding.Unicode;          break;
          case 4: myEncoding = System.Text.Encoding.BigEndianUnicode; break;
          case 5: myEncoding = System.Text.Encoding.UTF7;             break;
          case 6: myEncoding = System.Text.Encoding.UTF32;            break;
        }
        // Use default encoding to read text
        if (myEncoding == null) {myFile = new System.IO.StreamReader(X_Path);}
        else                    {myFile = new System.IO.StreamReader(X_Path,myEncoding);}
        try {
          while ( !myFile.EndOfStream )
          {
            // File readed into the buffer by line
            S = myFile.ReadLine();
            // dynamic array allocated and appended
            X_Lines.Add(S);
          }
          // Any read error returns false, but lines already added before the failure stay in
          // X_Lines.
          return true;
        } finally {
          myFile.Close();
        }
      }
      catch 
      {
        return false;
      }
    }

    // function M_do_Save 

    public static bool M_do_Save(string X_Path, ArrayStr X_Lines, byte X_Encoding, string X_Line_end)
    {
      // Saves whole dynamic array as lines into a text file.
      string Dirn = "";
      Dirn = C_File_path.M_Extract_path(X_Path);
      if (Dirn != "" && !C_File_path.M_Directory_exists(Dirn)) {C_File_path.M_Create_dir(Dirn);} 
      if (C_File_path.M_Exists(X_Path))
        {C_File_path.M_Delete_file(X_Path);} // Because of "Append" parameter !!!
      try
      {
        string directoryName = System.IO.Path.GetDirectoryName(X_Path);
        if (directoryName == "") {directoryName = ".";} // a bare file name is saved in the current folder
        if (!System.IO.Directory.Exists(directoryName))
          {System.IO.Directory.CreateDirectory(directoryName);}
        // If the directory still cannot be created, false is returned without writing anything.
        if (!System.IO.Directory.Exists(directoryName)) {return false;}

        System.Text.Encoding myEncoding = null;
        // Select the encoding scheme
        switch (X_Encoding) {
          case 0: myEncoding = System.Text.Encoding.Default;          break; 
          case 1: myEncoding = System.Text.Encoding.ASCII;            break;
          // UTF-8 saves are written without a byte order mark, unlike the UTF-8 choice used for
          // loading.
          case 2: myEncoding = new System.Text.UTF8Encoding(false);   break; // No preamble BOM !!!
          case 3: myEncoding = System.Text.Encoding.Unicode;          break;
          case 4: myEncoding = System.Text.Encoding.BigEndianUnicode; break;
          case 5: myEncoding = System.Text.Encoding.UTF7;             break;
          case 6: myEncoding = System.Text.Encoding.UTF32;            break;
        }
        System.IO.StreamWriter myFile;
        if (myEncoding == null) {
          // Use default encoding to write text
          myFile = new System.IO.StreamWriter(X_Path, false); // default false = no append
        } else {
          // Use desired encoding to write text
          myFile = new System.IO.StreamWriter(X_Path, false, myEncoding); // default false = no append
        }
        try {
          int i; string w;
          for (i=0; i<X_Lines.Count; i++)
          {
            w = X_Lines[i];
            // Unless the line end is a bare LF, each lone CR inside a line becomes CRLF. The scan
            // runs backwards so inserts don't shift unchecked positions; for example "a\rb"
            // becomes "a\r\nb". A CR in the last position is never checked.
            if (X_Line_end != "\n") {
              for (int k=w.Length-2; k>=0; k--) {
                if (w[k] == '\r' && w[k+1] != '\n') {
                  w = w.Substring(0, k+1) + '\n' + w.Substring(k+1);
                }
              }
            }
            // The line end follows every line, including the last, so the file ends with a
            // terminator.
            myFile.Write(w + X_Line_end);
          }
          return true;
        } finally {
          myFile.Close();
        }
      }
      catch
      {
        // Any write error is reported as false; the file may already have been deleted or partly
        // written.
        return false;
      }
    }
  }
}

namespace AL4_project {
  public class Noneclass_C_Text_file : Methods_C_Text_file {
  public Noneclass_C_Text_file (C_Text_file obj_this) : base(obj_this){}
    public override void Erase()
    {
    }
    /// <summary>
    /// The NONE object has no file, so both load and save report failure.
    /// </summary>
    public override bool M_Load(ArrayStr X_Lines) {
      return false;
    }

    public override bool M_Save(ArrayStr X_Lines) {
      return false;
    }
}



}
