/*
 * Serves as the program's entry point and as a set of static text helpers for HTML source lines.
 * Main copies the command-line arguments into AL4_system.System_parameters and runs every class's
 * init_class method. It then fills the fields of each class's NONE and Dummy objects and calls
 * M_Main. M_Main creates one C_Web_mak and runs its M_main_web_maket through Do. The static
 * helpers parse quoted or space-separated parameters and expand a leading %NAME% in paths. They
 * also decode a few HTML entities, strip span tags and p elements whose class is bb, and reduce
 * names to letters, digits and underscores.
 */
using System;
using AL4;

namespace AL4_project
{
/// <summary>
/// Holds the state of one run. Per-instance methods are reached through Do, while the helpers below
/// are static and share no state with the instance.
/// </summary>
public class C_Web_mak: AL4_object
{
public static int First_localize_item = 0;
public static C_Web_mak NoneObj_C_Web_mak;
public static C_Web_mak DummyObj_C_Web_mak;
public DynAStr F_filters;
public int F_errors;
public bool F_pause_after;
public bool F_compare_with;
public bool F_verbose;
public DynAStr F_o;
public DynAStr F_cont;
public DynAStr F_source;
public DynAStr F_names;
/// <summary>
/// The dynamic array is built with St_def's NONE object link, so St_def.init_class_St_def must
/// already have run before any C_Web_mak gets its fields.
/// </summary>
public DynAObjHard F_def;
public int F_out_set_line;
public DynAStr F_Replace_fr;
public DynAStr F_Replace_to;
public bool F_ul_added;
public int F_index_a;
public new C_Web_mak Write
 { get { return (C_Web_mak)write; } set { write= value; }  }
/// <summary>
/// Returns the hard link, not the object. Callers reach the instance through its Obj property, as
/// init_class_C_Web_mak and M_Main do.
/// </summary>
public static new Ref_obj New(){
     C_Web_mak Result =new C_Web_mak();
       Result.hard_link = new Ref_obj(Result,0);
       Result.weak_link = new Ref_obj(Result,1);
      Result.Write = Result;
       Do_init_fields(Result);
    return Result.hard_link;
}

/// <summary>
/// Replaces every field with a fresh value, so calling it twice on the same object drops the
/// earlier arrays. Main relies on this to fill the NONE and Dummy objects, which New_nofields
/// leaves uninitialized.
/// </summary>
public static void Do_init_fields(C_Web_mak Result){
Result.F_input_dir = "";
Result.F_filters = new DynAStr();
Result.F_current_filter = "";
Result.F_target = "";
Result.F_errors = 0;
Result.F_pause_after = false;
Result.F_compare_with = false;
Result.F_directory_compare = "";
Result.F_verbose = false;
Result.F_output = "";
Result.F_o = new DynAStr();
Result.F_content = "";
Result.F_cont = new DynAStr();
Result.F_source = new DynAStr();
Result.F_names = new DynAStr();
Result.F_def = new DynAObjHard(St_def.NoneObj_St_def.hard_link);
Result.F_current_file_path = "";
Result.F_out_set_line = 0;
Result.F_Replace_fr = new DynAStr();
Result.F_Replace_to = new DynAStr();
Result.F_ul_added = false;
Result.F_index_a = 0;
}

/// <summary>
/// Differs from New in two ways: the hard link is built with 2 instead of 0, and Do_init_fields is
/// skipped. The DynAStr and DynAObjHard fields therefore stay null, and the string fields hold only
/// their initializers, until Do_init_fields runs.
/// </summary>
public static new Ref_obj New_nofields(){
     C_Web_mak Result =new C_Web_mak();
       Result.hard_link = new Ref_obj(Result,2);
       Result.weak_link = new Ref_obj(Result,1);
      Result.Write = Result;
    return Result.hard_link;
}

public static new Ref_obj New_owned(Ref_obj owner){
     Ref_obj Result = New();
      Result.Obj.Owned_by(owner);
     return Result;
}
public static void init_class_C_Web_mak()
{
 NoneObj_C_Web_mak =  
(C_Web_mak)New_nofields().Obj;
 NoneObj_C_Web_mak.hard_link.Count = -1;
 NoneObj_C_Web_mak.Is_NONE_object = true;
 DummyObj_C_Web_mak =  
(C_Web_mak)New_nofields().Obj;
 // Pointing the NONE object's write at the Dummy object makes Write on the NONE object return the
 // Dummy object, not the shared NONE instance.
 NoneObj_C_Web_mak.write = DummyObj_C_Web_mak;
 // Both placeholder objects get the do-nothing method set, so a call through Do on either one
 // returns a default value instead of running real code.
 NoneObj_C_Web_mak.DO = new Noneclass_C_Web_mak(NoneObj_C_Web_mak);
 DummyObj_C_Web_mak.DO = new Noneclass_C_Web_mak(DummyObj_C_Web_mak);
}

public override AL4_object NONE_base_obj()
{
    return null;
}

public override Ref_obj NONE_obj_instance()
{
    return NoneObj_C_Web_mak.hard_link;
}

static C_Web_mak(){
 DATA =
new FixAStr(new string[] {""});


}
public static FixAStr DATA;
[STAThread] private static void Main(string[] args)
{
   for (int j1=0; j1 < args.Length; j1++)
     { AL4_system.System_parameters.Add(args[j1]); }
          // The init_class calls must all finish before the Do_init_fields calls below. For
          // example, C_Web_mak.Do_init_fields reads St_def.NoneObj_St_def, which exists only after
          // init_class_St_def.
          AL4_object.init_class_AL4_object();
init_class_C_Web_mak();
C_System_functions.init_class_C_System_functions();
C_File_path.init_class_C_File_path();
C_String_functions.init_class_C_String_functions();
C_Text_file.init_class_C_Text_file();
C_Stream.init_class_C_Stream();
C_File_stream.init_class_C_File_stream();
C_Date_time.init_class_C_Date_time();
C_NATIVE_String_functions.init_class_C_NATIVE_String_functions();
C_Mathematics.init_class_C_Mathematics();
C_NATIVE_File_stream.init_class_C_NATIVE_File_stream();
C_Memory_stream.init_class_C_Memory_stream();
C_NATIVE_Date_time.init_class_C_NATIVE_Date_time();
C_NATIVE_Mathematics.init_class_C_NATIVE_Mathematics();
C_NATIVE_Console.init_class_C_NATIVE_Console();
C_Web_mak.St_def.init_class_St_def();
 C_File_path.St_file_detail.init_class_St_file_detail();
C_Date_time.St_date_time.init_class_St_date_time();
Do_init_fields(NoneObj_C_Web_mak); 
Do_init_fields(DummyObj_C_Web_mak); 
C_Web_mak.St_def.Do_init_fields(C_Web_mak.St_def.NoneObj_St_def); 
C_Web_mak.St_def.Do_init_fields(C_Web_mak.St_def.DummyObj_St_def); 
 C_System_functions.Do_init_fields(C_System_functions.NoneObj_C_System_functions); 
C_System_functions.Do_init_fields(C_System_functions.DummyObj_C_System_functions); 
 C_File_path.Do_init_fields(C_File_path.NoneObj_C_File_path); 
C_File_path.Do_init_fields(C_File_path.DummyObj_C_File_path); 
C_File_path.St_file_detail.Do_init_fields(C_File_path.St_file_detail.NoneObj_St_file_detail); 
C_File_path.St_file_detail.Do_init_fields(C_File_path.St_file_detail.DummyObj_St_file_detail); 
 C_String_functions.Do_init_fields(C_String_functions.NoneObj_C_String_functions); 
C_String_functions.Do_init_fields(C_String_functions.DummyObj_C_String_functions); 
 C_Text_file.Do_init_fields(C_Text_file.NoneObj_C_Text_file); 
C_Text_file.Do_init_fields(C_Text_file.DummyObj_C_Text_file); 
 C_Stream.Do_init_fields(C_Stream.NoneObj_C_Stream); 
C_Stream.Do_init_fields(C_Stream.DummyObj_C_Stream); 
 C_File_stream.Do_init_fields(C_File_stream.NoneObj_C_File_stream); 
C_File_stream.Do_init_fields(C_File_stream.DummyObj_C_File_stream); 
 C_Date_time.Do_init_fields(C_Date_time.NoneObj_C_Date_time); 
C_Date_time.Do_init_fields(C_Date_time.DummyObj_C_Date_time); 
C_Date_time.St_date_time.Do_init_fields(C_Date_time.St_date_time.NoneObj_St_date_time); 
C_Date_time.St_date_time.Do_init_fields(C_Date_time.St_date_time.DummyObj_St_date_time); 
 C_NATIVE_String_functions.Do_init_fields(C_NATIVE_String_functions.NoneObj_C_NATIVE_String_functions); 
C_NATIVE_String_functions.Do_init_fields(C_NATIVE_String_functions.DummyObj_C_NATIVE_String_functions); 
 C_Mathematics.Do_init_fields(C_Mathematics.NoneObj_C_Mathematics); 
C_Mathematics.Do_init_fields(C_Mathematics.DummyObj_C_Mathematics); 
 C_NATIVE_File_stream.Do_init_fields(C_NATIVE_File_stream.NoneObj_C_NATIVE_File_stream); 
C_NATIVE_File_stream.Do_init_fields(C_NATIVE_File_stream.DummyObj_C_NATIVE_File_stream); 
 C_Memory_stream.Do_init_fields(C_Memory_stream.NoneObj_C_Memory_stream); 
C_Memory_stream.Do_init_fields(C_Memory_stream.DummyObj_C_Memory_stream); 
 C_NATIVE_Date_time.Do_init_fields(C_NATIVE_Date_time.NoneObj_C_NATIVE_Date_time); 
C_NATIVE_Date_time.Do_init_fields(C_NATIVE_Date_time.DummyObj_C_NATIVE_Date_time); 
 C_NATIVE_Mathematics.Do_init_fields(C_NATIVE_Mathematics.NoneObj_C_NATIVE_Mathematics); 
C_NATIVE_Mathematics.Do_init_fields(C_NATIVE_Mathematics.DummyObj_C_NATIVE_Mathematics); 
 C_NATIVE_Console.Do_init_fields(C_NATIVE_Console.NoneObj_C_NATIVE_Console); 
C_NATIVE_Console.Do_init_fields(C_NATIVE_Console.DummyObj_C_NATIVE_Console); 
 // A Stop raised anywhere in the run ends up here. A non-empty Stop_message is printed with a STOP
 // prefix, and the console then waits for Enter so the message stays visible.
 try { M_Main();}
catch(AL4.Stop _ex2){
 AL4_system.Any_exception(_ex2);
   if(_ex2.Stop_message != "")
     { AL4_system.WriteLine("STOP: " + _ex2.Stop_message);
  System.Console.ReadLine();
     }

}
}

/// <summary>
/// Casts the DO object set in the constructor. For the NONE and Dummy objects, DO is replaced by a
/// Noneclass_C_Web_mak, which still passes this cast because it derives from Methods_C_Web_mak.
/// </summary>
public Methods_C_Web_mak Do { get { return (Methods_C_Web_mak)DO; } }
public C_Web_mak() : base()
{
DO = new Methods_C_Web_mak(this);
}

public string F_input_dir = "";
public string F_current_filter = "";
public string F_target = "";
public string F_directory_compare = "";
public string F_output = "";
public string F_content = "";
public string F_current_file_path = "";
public static void M_Main(){

// This starts as the NONE link, so the finally block always has a link to release, even if New or
// the assignment throws.
Ref_obj This = NoneObj_C_Web_mak.hard_link; try {
  Object_assign_hard(ref This,New().Obj);
  ((C_Web_mak)This.Obj).Do.M_main_web_maket();
  // The prompt appears only when F_pause_after is set and F_errors is still 0 after the run.
  if ((((C_Web_mak)This.Obj).F_errors == 0) && 
((((C_Web_mak)This.Obj).F_pause_after == true)))
  { AL4_system.Write("Press ENTER...");
   System.Console.ReadLine();
  }
  
} finally {This.Ref_dec_hard();}
}

/// <summary>
/// Five-integer record: a start and an end line/position pair, plus a count. Unlike C_Web_mak, its
/// init_class does not replace DO on the NONE and Dummy objects.
/// </summary>
public class St_def: Structure_any
{
public int f_Start_line;
public int f_Start_pos;
public int f_End_line;
public int f_End_pos;
public int f_Count;
public St_def()
{
}

  /// <summary>
  /// Copies all five integers into a new St_def with its own hard and weak links, so changes to the
  /// clone do not touch the source.
  /// </summary>
  public override Ref_obj Clone()
{
St_def Result =new St_def();
       Result.hard_link = new Ref_obj(Result,0);
       Result.weak_link = new Ref_obj(Result,1);
      Result.Write = Result;

   Result.f_Start_line = f_Start_line; 
   Result.f_Start_pos = f_Start_pos; 
   Result.f_End_line = f_End_line; 
   Result.f_End_pos = f_End_pos; 
   Result.f_Count = f_Count;
  return Result.hard_link;
}


public new St_def Write
 { get { return (St_def)write; } set { write= value; }  }
public static new Ref_obj New(){
     St_def Result =new St_def();
       Result.hard_link = new Ref_obj(Result,0);
       Result.weak_link = new Ref_obj(Result,1);
      Result.Write = Result;
       Do_init_fields(Result);
    return Result.hard_link;
}

public static void Do_init_fields(St_def Result){
Result.f_Start_line = 0;
Result.f_Start_pos = 0;
Result.f_End_line = 0;
Result.f_End_pos = 0;
Result.f_Count = 0;
}

public static new Ref_obj New_nofields(){
     St_def Result =new St_def();
       Result.hard_link = new Ref_obj(Result,2);
       Result.weak_link = new Ref_obj(Result,1);
      Result.Write = Result;
    return Result.hard_link;
}

public static new Ref_obj New_owned(Ref_obj owner){
     Ref_obj Result = New();
      Result.Obj.Owned_by(owner);
     return Result;
}
public static St_def NoneObj_St_def;
public static St_def DummyObj_St_def;

public static void init_class_St_def()
{
 NoneObj_St_def =  
(St_def)New_nofields().Obj;
 NoneObj_St_def.hard_link.Count = -1;
 NoneObj_St_def.Is_NONE_object = true;
 DummyObj_St_def =  
(St_def)New_nofields().Obj;
 NoneObj_St_def.write = DummyObj_St_def;
}

public override AL4_object NONE_base_obj()
{
    return null;
}

public override Ref_obj NONE_obj_instance()
{
    return NoneObj_St_def.hard_link;
}

} public static string M_decode_env(string X_Path){

int J = 0;
string Name = "";
string Looked_up = "";
string Result = "";

Result = X_Path;
  if (("%").Equals(AL4_system.Single_symbol(X_Path, 0)))
  {
    J = C_String_functions.M_Find_from(X_Path, 2, "%");
    Name = AL4_system.Substring(X_Path, 1, J - 1);
    Looked_up = C_System_functions.M_Get_environment_var(Name);
    if ((("AL4").Equals(Name) == true) && (("").Equals(Looked_up) == true))
    {
      Looked_up = "D:\\AL-IV\\";
    
    }
    else
    {
      Looked_up = C_String_functions.M_Trailing_slash(Looked_up);
    
    }
    // The looked-up part already ends in a slash, so one backslash right after the closing % is
    // skipped to avoid doubling it.
    if (("\\").Equals(AL4_system.Single_symbol(X_Path, J + 1)))
    {
      J++;
    
    }
    Result = Looked_up + AL4_system.Substring(X_Path, (J + 1), X_Path.Length - 1);
  
  }
  
  return Result;
}

/// <summary>
/// Returns the trimmed text after the first parameter. A leading quote makes the parameter run to
/// the next quote; otherwise it ends at the first space. With no space, it ends at the first tab,
/// or at the string end, which leaves nothing. Examples: abc def gives def, and "a b" c gives c.
/// </summary>
public static string M_skip_param(string X_C){

string Result = "";
int P = 0;
string Par = "";

Result = X_C;
  if ((("\"").Equals(AL4_system.Single_symbol(Result, 0)) == true))
  {
    Result = AL4_system.Substring(Result, 1, Result.Length - 1);
    P = AL4_system.Find_str(Result, "\"");
  
  }
  else
  {
    P = AL4_system.Find_str(Result, " ");
    if (P < 0)
    {
      // Appending a tab makes the search succeed. With no tab in the text, P equals the length, so
      // the remainder is empty.
      P = AL4_system.Find_str(Result + "\t", "\t");
    
    }
  
  }
  Par = C_String_functions.M_Trim(AL4_system.Substring(Result, (P + 1), Result.Length - 1));
  return Par;
}

/// <summary>
/// Counterpart of M_skip_param that returns the first parameter itself. For "a b" c it gives a b,
/// for abc def it gives abc, and for a single word it gives the whole word.
/// </summary>
public static string M_scan_param(string X_C){

string Result = "";
int P = 0;
string Par = "";

Result = X_C;
  if ((("\"").Equals(AL4_system.Single_symbol(Result, 0)) == true))
  {
    Result = AL4_system.Substring(Result, 1, Result.Length - 1);
    P = AL4_system.Find_str(Result, "\"");
    Par = AL4_system.Substring(Result, 0, P - 1);
    return Par;
  
  }
  
  P = AL4_system.Find_str(Result, " ");
  if (P < 0)
  {
    P = AL4_system.Find_str(Result + "\t", "\t");
  
  }
  Par = AL4_system.Substring(Result, 0, P - 1);
  return Par;
}

/// <summary>
/// Entity names are matched regardless of letter case, and &amp;nbsp; becomes an ordinary space.
/// </summary>
public static string M_resymboled(string X_S){

string Result = "";

// The entities are decoded in this order. For example "&amp;lt;" becomes "&lt;" and stays that
// way, because "&lt;" was already replaced before "&amp;" was decoded.
Result = C_String_functions.M_Replace_all_no_case(C_String_functions.M_Replace_all_no_case(X_S, "&lt;", "<"), "&gt;", ">");
  Result = C_String_functions.M_Replace_all_no_case(Result, "&amp;", "&");
  Result = C_String_functions.M_Replace_all_no_case(Result, "&nbsp;", " ");
  return Result;
}

/// <summary>
/// Reads up to two names separated by a comma, starting five characters after X_Pos, and returns
/// true if either equals X_Filter. A third name after another comma is not read. Example: the text
/// xxxxxa,b with X_Pos 0 and filter b reads a (false), sees the comma at 6, then reads b at 7 and
/// returns true.
/// </summary>
public static bool M_scan_and_compare_filters(string X_S, int X_Pos, string X_Filter){

string R = "";
string S = "";
int P = 0;
bool Result = false;

R = X_S;
  S = M_scan_name(R, 5 + X_Pos);
  Result = X_Filter.Equals(S);
  P = 5 + X_Pos + S.Length;
  if (((",").Equals(AL4_system.Single_symbol(R, P)) == false))
  {
    return Result;
  
  }
  
  S = M_scan_name(R, P + 1);
  Result = Result || X_Filter.Equals(S);
  return Result;
}

/// <summary>
/// Returns X_R when X_Filter equals X_Cond and an empty string otherwise, so callers can
/// concatenate the result unconditionally.
/// </summary>
public static string M_if_replace_htm(string X_Cond, string X_Filter, string X_R){

string Result = "";

  if (X_Filter.Equals(X_Cond) == false)
  {
    return Result;
  
  }
  Result = X_R;
  return Result;
}

/// <summary>
/// Applies M_Replace repeatedly until a pass changes nothing. The number of passes is capped at the
/// source length plus one, which ends the loop even if X_To keeps reintroducing X_From.
/// </summary>
public static string M_replace_all(string X_Source, string X_From, string X_To){

int J = 0;
string R = "";
string Result = "";

Result = X_Source;
  int J_end = (X_Source.Length + 1) - 1;
   for (J = 0; J <= J_end; J++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    R = C_String_functions.M_Replace(Result, X_From, X_To);
    if (Result.Equals(R) == true)
    {
      return Result;
    
    }
    Result = R;
  }
   
  
  return Result;
}

/// <summary>
/// Collects characters from X_P while they are letters (any case), digits or one of the listed
/// punctuation marks. It stops at the first other character, such as a space, comma, tab or angle
/// bracket. If memory runs out, it reports the error and returns an empty string, except inside
/// nested calls where Recursion_counter is above 1 and the exception is rethrown.
/// </summary>
public static string M_scan_name(string X_L, int X_P){

int J = 0;
string U = "";

try {
  string Result = "";
  int J_end = (X_L.Length - 1) + 1;
   for (J = X_P; J < J_end; J++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    U = C_String_functions.M_Upper(AL4_system.Single_symbol(X_L, J));
    if (("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_.()[]{}$#@!+-=`'\\" + "\"").Contains(U) == true)
    {
      Result = Result + AL4_system.Single_symbol(X_L, J);
    
    }
    else
    {
      return Result;
    
    }
  }
   
  
  return Result;
} catch(System.OutOfMemoryException _ex1){
 AL4_system.Any_exception(_ex1);
  if (AL4_system.Recursion_counter > 1)
  {
    throw;
  
  }
  return "";
}}
/// <summary>
/// Returns the text from X_P through the first ] that follows the first [. For example, ab[c]d from
/// 0 gives ab[c]. A later [ inside the brackets is ignored, and an empty string is returned if no
/// closing ] is found.
/// </summary>
public static string M_scan_pattern(string X_L, int X_P){

int J = 0;
bool In = false;
string Result = "";

  int J_end = (X_L.Length - 1) + 1;
   for (J = X_P; J < J_end; J++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    if (In == false && ("[").Equals(AL4_system.Single_symbol(X_L, J)) == true)
    {
      In = true;
    
    }
    else
    {
    if (In == true && ("]").Equals(AL4_system.Single_symbol(X_L, J)) == true)
    {
      Result = AL4_system.Substring(X_L, X_P, J);
      return Result;
    
    }
    
    }
  }
   
  
  return Result;
}

/// <summary>
/// Builds X_N spaces one at a time; zero or a negative count gives an empty string.
/// </summary>
public static string M_spaces(int X_N){

int J = 0;

try {
  string Result = "";
  int J_end = X_N;
   for (J = 1; J <= J_end; J++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    Result = Result + " ";
  }
   
  
  return Result;
} catch(System.OutOfMemoryException _ex1){
 AL4_system.Any_exception(_ex1);
  if (AL4_system.Recursion_counter > 1)
  {
    throw;
  
  }
  return "";
}}
/// <summary>
/// A name that already ends in .html in any letter case is kept as is; any other extension becomes
/// .htm. For example, Page.HTML stays unchanged and a.txt becomes a.htm.
/// </summary>
public static string M_htm_ext(string X_F){

string Low = "";
string Result = "";

Result = X_F;
  Low = C_String_functions.M_Lower(X_F);
  if ((C_File_path.M_Change_ext(Low, ".html")).Equals(Low) == true)
  {
    return Result;
  
  }
  Result = C_File_path.M_Change_ext(X_F, ".htm");
  return Result;
}

/// <summary>
/// Removes every &lt;span ...&gt; opening tag and every &lt;/span&gt; closing tag, line by line.
/// Scanning from the end means a removal only shortens text at or after P, so positions still to be
/// visited stay valid. An opening tag counts only when a space, tab or NUL follows the name.
/// </summary>
public static void M_remove_span_tags(ArrayStr X_Source){

int J = 0;
string L = "";
int P = 0;

  int J_end = (X_Source.Count - 1) + 1;
   for (J = 0; J < J_end; J++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    L = X_Source.get_str(J);
    int P_end = 0 - 1;
     for (P = L.Length - 1; P > P_end; P--)
    {      if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
      if ((AL4_system.CompareSubstrWithStr(L, P, P + 4, "<span").Equals(0) == true) && (AL4_system.ArrayContains(new string[] {" ", "\t", "\u0000"}, AL4_system.Single_symbol(L, P + 5)) == true))
      {
        L = M_remove_tag(L, P);
        // Skipping to the next position avoids testing for </span> at P in the line that was just
        // changed.
        continue;
      
      }
      
      if ((AL4_system.CompareSubstrWithStr(L, P, P + 6, "</span>").Equals(0) == true))
      {
        L = M_remove_tag(L, P);
      
      }
    
    }
     
    X_Source.set_str(J, L);
  
  }
   
  
}
/// <summary>
/// Cuts out the tag that starts at X_X, from the &lt; through the first &gt;. The string is
/// returned unchanged if X_X is not a &lt;, if another &lt; comes first, or if no &gt; follows.
/// Example: a&lt;b&gt;c with X_X 1 gives ac.
/// </summary>
public static string M_remove_tag(string X_S, int X_X){

int J = 0;
string Result = "";

Result = X_S;
  if (("<").Equals(AL4_system.Single_symbol(X_S, X_X)) == false)
  {
    return Result;
  
  }
  int J_end = (X_S.Length - 1) + 1;
   for (J = X_X + 1; J < J_end; J++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    if ((("<").Equals(AL4_system.Single_symbol(X_S, J)) == true))
    {
      return Result;
    
    }
    else
    {
    if ((((">")).Equals(AL4_system.Single_symbol(X_S, J)) == true))
    {
      Result = AL4_system.Substring(X_S, 0, X_X - 1) + AL4_system.Substring(X_S, J + 1, X_S.Length - 1);
      return Result;
    
    }
    
    }
  }
   
  return Result;
}

/// <summary>
/// Finds p tags with class bb by scanning each line from the end, and removes each one together
/// with its matching closing tag. Matching uses a lowercased copy, while M_remove_BB edits the
/// stored lines.
/// </summary>
public static void M_remove_p_BB(ArrayStr X_Source){

int J = 0;
string L = "";
int P = 0;

  int J_end = (X_Source.Count - 1) + 1;
   for (J = 0; J < J_end; J++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    L = C_String_functions.M_Lower(X_Source.get_str(J));
    int P_end = 0 - 1;
     for (P = L.Length - 1; P > P_end; P--)
    {      if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
      if (AL4_system.CompareSubstrWithStr(L, P, P + 1, "<p").Equals(0) == false || AL4_system.ArrayContains(new string[] {" ", "\t", "\u0000"}, AL4_system.Single_symbol(L, P + 2)) == false || M_is_class_BB(L, P + 2) == false)
      {
        continue;
      
      }
      
      M_remove_BB(X_Source, J, P);
      // M_remove_BB may have changed this line, so the lowercased copy is rebuilt before the scan
      // moves to lower positions.
      L = C_String_functions.M_Lower(X_Source.get_str(J));
    
    }
     
  
  }
   
  
}

/// <summary>
/// Looks between X_X and the first &gt; for the attribute class=bb, either unquoted or in double
/// quotes, after a space and in any case. A &gt; reached first ends the search with false.
/// </summary>
public static bool M_is_class_BB(string X_S, int X_X){

string S = "";
int P = 0;
bool Result = false;

S = C_String_functions.M_Lower(X_S);
  int P_end = (X_S.Length - 8) + 1;
   for (P = X_X; P < P_end; P++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    if ((AL4_system.CompareSubstrWithStr(S, P, P + 8, " class=bb").Equals(0) == true) || (AL4_system.CompareSubstrWithStr(S, P, P + 10, " class=" + "\"" + "bb" + "\"").Equals(0) == true))
    {
      Result = true;
      return Result;
    
    }
    
    if ((((">")).Equals(AL4_system.Single_symbol(S, P)) == true))
    {
      return Result;
    
    }
  }
   
  return Result;
}

/// <summary>
/// First strips the opening tag at X_X from line X_Y. It then walks forward from X_X across
/// following lines, counting nested p tags with L, and removes the closing tag that brings L to
/// zero. Example: x&lt;p&gt;y&lt;/p&gt;z&lt;/p&gt; gives 2 at 1, 1 at 5 and 0 at 10, leaving
/// x&lt;p&gt;y&lt;/p&gt;z. The walk stops without a removal at a closing td or div tag.
/// </summary>
public static void M_remove_BB(ArrayStr X_Source, int X_Y, int X_X){

string S = "";
int P = 0;
int Level = 0;
int L = 0;
int Line = 0;

S = X_Source.get_str(X_Y);
  if (("<").Equals(AL4_system.Single_symbol(S, X_X)) == false)
  {
    return;
  
  }
  int P_end = (S.Length - 1) + 1;
   for (P = X_X + 1; P < P_end; P++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    if ((("<")).Equals(AL4_system.Single_symbol(S, P)) == true)
    {
      return;
    
    }
    if ((((">")).Equals(AL4_system.Single_symbol(S, P)) == true))
    {
      X_Source.set_str(X_Y, AL4_system.Substring(S, 0, X_X - 1) + AL4_system.Substring(S, P + 1, S.Length - 1));
      break;
    
    }
  }
   
  // Level limits the scan to text at or after the removed tag on the first line only; it is reset
  // to 0 for every later line.
  Level = X_X;
  L = 1;
  int X_Y_end = (X_Source.Count - 1) + 1;
   for (Line = X_Y; Line < X_Y_end; Line++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    S = C_String_functions.M_Lower(X_Source.get_str(Line));
    int S_end = (S.Length - 1) + 1;
     for (P = Level; P < S_end; P++)
    {      if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
      if ((AL4_system.CompareSubstrWithStr(S, P, P + 3, "</p>").Equals(0) == true))
      {
        L = L - 1;
      
      }
      else
      {
      if ((AL4_system.CompareSubstrWithStr(S, P, P + 1, "<p").Equals(0) == true) && AL4_system.ArrayContains(new string[] {" ", ">", "\t", "\u0000"}, AL4_system.Single_symbol(S, P + 2)) == true)
      {
        L++;
      
      }
      
      // Checked only where no </p> starts, so reaching the end of an enclosing cell or div gives
      // up before a closing tag from outside is removed.
      if (AL4_system.ArrayContains(new string[] {"</td", "</di"}, AL4_system.Substring(S, P, P + 3)))
      {
        return;
      
      }
      
      }
      if (L == 0)
      {
        X_Source.set_str(Line, M_remove_tag(X_Source.get_str(Line), P));
        return;
      
      }
    }
     
  
    Level = 0;
  }
   
  
}

/// <summary>
/// True if any entry of X_F satisfies M_Ending with X_Cl; an empty list gives false.
/// </summary>
public static bool M_class_in(string X_Cl, ArrayStr X_F){

string S = "";
int J = 0;
bool Result = false;

  int X_F_end = X_F.Count - 1;
   for (J = 0; J <= X_F_end; J++)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    S = X_F.get_str(J);
    if (C_String_functions.M_Ending(S, X_Cl) == true)
    {
      Result = true;
      return Result;
    
    }
  
  }
   
  return Result;
}

/// <summary>
/// Scans from the end and turns each space into an underscore. Every other character whose lower
/// and upper forms are equal is dropped, except digits, so punctuation and letters of scripts
/// without case disappear. Example: a b-1! gives a_b1.
/// </summary>
public static string M_only_letters_digits_etc(string X_S){

int J = 0;
string Result = "";

Result = X_S;
  int J_end = 0 - 1;
   for (J = Result.Length - 1; J > J_end; J--)
  {    if(AL4_system.global_activity_counter-- < 0) AL4_system.check_long_operation();
    if (C_String_functions.M_Lower(AL4_system.Single_symbol(Result, J)).Equals(C_String_functions.M_Upper(AL4_system.Single_symbol(Result, J))) == true && ("0123456789").Contains(AL4_system.Single_symbol(Result, J)) == false)
    {
      if ((" ").Equals(AL4_system.Single_symbol(Result, J)) == true)
      {
        Result = AL4_system.Change_single_symbol(Result, J, "_");
      
      }
      else
      {
        Result = AL4_system.Substring(Result, 0, J - 1) + AL4_system.Substring(Result, J + 1, Result.Length - 1);
      
      }
    
    }
  
  }
   
  return Result;
}
}

/// <summary>
/// Method set given to the NONE and Dummy objects: each override does nothing and returns 0, false
/// or an empty string.
/// </summary>
public class Noneclass_C_Web_mak: Methods_C_Web_mak
{
public Noneclass_C_Web_mak(C_Web_mak obj_this)
: base(obj_this)
{}

public override void Erase ()
{
}

public override void M_main_web_maket ()
{
}

public override int M_handle_directory (string X_Path)
{
    return 0;
}

public override void M_handle_file (string X_Path)
{
}

public override void M_handle_filtering (string X_Path, string X_Filter)
{
}

public override void M_add_replace_command (string X_Fr, string X_To, int X_Line)
{
}

public override bool M_same (string X_Path, ArrayStr X_Lines)
{
    return false;
}

public override string M_skip_filters (string X_S, int X_Pos)
{
    return "";
}

public override bool M_in_filters (string X_Name)
{
    return false;
}

public override void M_verbose_if (string X_Cond, bool X_Skip)
{
}

public override void M_verbose_fi (bool X_Skip)
{
}

public override void M_verbose_output (string X_Output)
{
}

public override void M_insert_included_file (string X_File_n, int X_Y, string X_Last)
{
}

public override void M_include_text (int X_J, string X_Name_ins, int X_Line_from)
{
}

public override void M_finish_def (int X_Y, int X_X, bool X_Must)
{
}

public override bool M_class_is_bad (string X_S, int X_X)
{
    return false;
}

public override void M_remove_td_bad_class (int X_Y, int X_X)
{
}

public override void M_create_content ()
{
}

public override void M_add_to_content (int X_Y, int X_X)
{
}

public override string M_if_black (string X_Ref)
{
    return "";
}
}

}
