/*
 * Builds HTML pages from template files given on the command line. For each file or directory, and
 * for each filter chosen with /f, M_handle_filtering loads the source lines and expands the $$
 * directives in two passes over the shared F_source list. It then removes table cells whose class
 * belongs to another filter, can add heading anchors with a contents list, and writes the result
 * only when M_same finds it differs from the copy already on disk. All state lives on the
 * C_Web_mak object reached through THIS.hard_link.Obj. That includes options, working lines
 * (F_source, F_o), defined blocks (F_names, F_def), replacement pairs and contents lines, so each
 * filtering call resets these before use. Options are stored as they are met, so a key affects
 * only the paths that come after it.
 */
namespace AL4_project
{
 using System;
 using System.Dynamic;
 using System.IO;
 using System.Linq;
 using System.Runtime.CompilerServices;
#pragma warning disable 108,162,219,628

 /// <summary>
 /// Methods that work on one C_Web_mak object; fields are read through a cast of hard_link.Obj and
 /// written through its write member, as every method here does.
 /// </summary>
 public class Methods_C_Web_mak : AL4.Methods_AL4_object
 {
  /// <summary>
  /// Casts the stored object to C_Web_mak; the cast throws if This_obj holds an object of another
  /// type.
  /// </summary>
  public C_Web_mak THIS
  {
   get
   {
    return (C_Web_mak) this.This_obj;
   } //Methods_C_Web_mak.THIS.Get
  } //Methods_C_Web_mak.THIS

  /// <summary>
  /// Binds these methods to the given object so THIS and hard_link refer to it.
  /// </summary>
  public Methods_C_Web_mak(C_Web_mak obj_this)
  {
   This_obj = obj_this;
  } //Methods_C_Web_mak.Methods_C_Web_mak

  public Methods_C_Web_mak()
  {
  } //Methods_C_Web_mak.Methods_C_Web_mak

  /// <summary>
  /// Walks the command line one parameter at a time: keys starting with / set options on the shared
  /// object, /c makes the next parameter a compare directory, and any other parameter is handled as
  /// a file (once per filter) or as a directory of .htm files. Files are counted, and unknown paths
  /// add to F_errors. At the end the console waits for Enter if there were errors or nothing was
  /// handled.
  /// </summary>
  public virtual void M_main_web_maket() //AL4_project.Methods_C_Web_mak.M_main_web_maket
  {
   string X_Command_line = "";
   int X_Cnt = 0;
   int X_I = 0;
   int X_J = 0;
   string X_Param = "";
   string X_Path = "";
   string X_Environment_var = "";
   int X_L = 0;
   string X_Var_name = "";
   string X_Val = "";
   string X_Filter = "";
   // Raised here and paired with Ref_dec_hard in the finally block, so the count is lowered again
   // on every exit path, including exceptions.
   this.THIS.hard_link.Count += 2;
   try {
    // The whole command line is read as one string and echoed in brackets, so quoting problems can
    // be seen in the output.
    X_Command_line = AL4_project.C_System_functions.M_Get_command_line();
    AL4.AL4_system.Write("command line:" + "\r\n" + "[" + X_Command_line + "]" + "\r\n");
    // The first parameter is dropped before parsing, so an empty result means no user parameters
    // were given.
    X_Command_line = AL4_project.C_Web_mak.M_skip_param(X_Command_line);
    // With no parameters an error is counted and usage is printed, but the method goes on: the
    // loop then runs zero times and the final check waits for Enter because F_errors is above
    // zero.
    if (X_Command_line.Length == 0) {
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_errors =
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_errors + 1;
     AL4.AL4_system.Write("There are no parameters" + "\r\n" + "Usage:" + "\r\n" +
      ">Web_mak [/key1] [/key2] file1.htm file2.htm ..." + "\r\n" + "or" + "\r\n" +
      ">Web_mak [/key1] [/key2] directory1 directory2 ..." + "\r\n" +
      "where keys are:" + "\r\n" +
      "/fFILTER1,FILTER2,... - list of filters to apply to each file" + "\r\n" + "(e.g. /fRU,EN)" +
      "\r\n" + "/tDIRECTORY or /t" + '"' + "" + "DIRECTORY" + '"' + " - set target directory" + "\r\n" +
      "/p - pause after success execution" + "\r\n" + "/v - verbose output to debug source" + "\r\n" +
      "/c - compare with files in directory1 which is not a source" + "\r\n");
    } //if
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_target = "Generated";
    // F_target defaults to "Generated" just above. The loop bound is the character length of the
    // remaining command line, used only as an upper limit; the real end is the break once the
    // command line becomes empty.
    for (X_I = 0, X_J = X_Command_line.Length - 1 + 1; X_I < X_J; X_I++) {
     // The shared activity counter is counted down on every step; when it drops below zero,
     // check_long_operation is called. The same pattern recurs in every loop of this class.
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     // The scanned parameter is handled below, and M_skip_param leaves only the text after it for
     // the next step.
     X_Param = AL4_project.C_Web_mak.M_scan_param(X_Command_line);
     AL4.AL4_system.Write("<" + X_Param + ">" + "\r\n");
     X_Command_line = AL4_project.C_Web_mak.M_skip_param(X_Command_line);
     // /f or /F: everything after the two key characters is split on commas into F_filters, e.g.
     // "/fRU,EN" gives "RU,EN", which is split at the comma into RU and EN.
     if ("/".Equals(AL4.AL4_system.Single_symbol(X_Param, 0)) &&
      AL4.AL4_system.ArrayContains(new string[] {"f", "F"}, AL4.AL4_system.Single_symbol(X_Param, 1))) {
      // Substring here takes inclusive start and end indexes, so 2 to Length-1 keeps all
      // characters after the key.
      X_Param = AL4.AL4_system.Substring(X_Param, 2, X_Param.Length - 1);
      AL4_project.C_String_functions.M_Split(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters,
       X_Param, ",");
      continue;
     } //if
     // /t or /T sets the target directory; the raw text is stored first and may then be rewritten
     // for a %VAR% prefix or surrounding double quotes.
     if ("/".Equals(AL4.AL4_system.Single_symbol(X_Param, 0)) &&
      AL4.AL4_system.ArrayContains(new string[] {"t", "T"}, AL4.AL4_system.Single_symbol(X_Param, 1))) {
      X_Path = AL4_project.C_String_functions.M_Trim(AL4.AL4_system.Substring(X_Param, 2,
       X_Param.Length - 1));
      // These are reset for every /t so a previous key's variable lookup cannot leak into this
      // one.
      X_L = 0;
      X_Var_name = "";
      X_Environment_var = "";
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_target = X_Path;
      // A leading % starts an environment-variable prefix. For "%AL4%\web", the closing % is found
      // at index 4, the name is "AL4", and the target becomes the variable's value plus "web".
      if ("%".Equals(AL4.AL4_system.Single_symbol(X_Path, 0))) {
       // The search for the closing % starts at index 2, so the name has at least one character
       // before it.
       X_L = AL4_project.C_String_functions.M_Find_from(X_Path, 2, "%");
       X_Var_name = AL4.AL4_system.Substring(X_Path, 1, X_L - 1);
       X_Environment_var = AL4_project.C_System_functions.M_Get_environment_var(X_Var_name);
       // For AL4 only, an empty variable falls back to a fixed directory that already ends with a
       // backslash. Any other value gets a trailing slash added.
       if ("AL4".Equals(X_Var_name) && "".Equals(X_Environment_var)) {
        X_Environment_var = "D:\\AL-IV\\";
       } //if
       else {
        X_Environment_var = AL4_project.C_String_functions.M_Trailing_slash(X_Environment_var);
       } //if
       // A separator right after the closing % is skipped, since the value already ends in one;
       // otherwise the join would double it.
       if ("\\".Equals(AL4.AL4_system.Single_symbol(X_Path, X_L + 1))) {
        X_L = X_L + 1;
       } //if
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_target = X_Environment_var +
        AL4.AL4_system.Substring(X_Path, X_L + 1, X_Path.Length - 1);
      } //if
      // Only a target that both starts and ends with a double quote is changed; any other target
      // is kept as it is and parsing moves to the next parameter.
      if (!('"' + "").Equals(AL4.AL4_system.Single_symbol(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj)
       .F_target, 0)) ||
       !('"' + "").Equals(AL4.AL4_system.Single_symbol(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj)
       .F_target, ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_target.Length - 1))) {
       // The target set above, with or without the variable expansion, stays as the final value.
       continue;
      } //if
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_target = AL4.AL4_system.Substring(
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_target, 1,
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_target.Length - 1 - 1);
      // The quotes are stripped by keeping indexes 1 to Length-2, e.g. "\"out dir\"" becomes out
      // dir.
      continue;
     } //if
     // /p, /v and /c only set flags; they take no value after the key letter.
     if ("/".Equals(AL4.AL4_system.Single_symbol(X_Param, 0)) &&
      AL4.AL4_system.ArrayContains(new string[] {"p", "P"}, AL4.AL4_system.Single_symbol(X_Param, 1))) {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_pause_after = true;
      continue;
     } //if
     if ("/".Equals(AL4.AL4_system.Single_symbol(X_Param, 0)) &&
      AL4.AL4_system.ArrayContains(new string[] {"v", "V"}, AL4.AL4_system.Single_symbol(X_Param, 1))) {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_verbose = true;
      continue;
     } //if
     if ("/".Equals(AL4.AL4_system.Single_symbol(X_Param, 0)) &&
      AL4.AL4_system.ArrayContains(new string[] {"c", "C"}, AL4.AL4_system.Single_symbol(X_Param, 1))) {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_compare_with = true;
      continue;
     } //if
     // Right after /c, the next parameter is taken as the compare directory and the flag is
     // cleared, so only one parameter is consumed this way.
     if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_compare_with) {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_compare_with = false;
      // An existing directory is stored with a trailing slash because M_same appends bare file
      // names to it.
      if (AL4_project.C_File_path.M_Directory_exists(X_Param)) {
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_directory_compare =
        AL4_project.C_String_functions.M_Trailing_slash(X_Param);
      } //if
      else {
       // A missing compare directory is not counted in F_errors; the user is asked to press Enter,
       // and then parsing goes on without it.
       AL4.AL4_system.Write("Directory " + X_Param + " did not found, will not be used to ");
       AL4.AL4_system.Write("compare with." + '\x0D' + '\x0A');
       AL4.AL4_system.Write("Press enter to continue...");
       Console.ReadLine();
      } //if
      continue;
     } //if
     // Once an input directory is known, a parameter with no path part is read from that
     // directory. For example, after "src\a.htm", the name "b.htm" becomes "src\b.htm".
     if (!"".Equals(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_input_dir) &&
      "".Equals(AL4_project.C_File_path.M_Extract_path(X_Param))) {
      X_Param = AL4_project.C_String_functions.M_Trailing_slash(((AL4_project.C_Web_mak) this.THIS.hard_link
       .Obj).F_input_dir) + X_Param;
     } //if
     // A %AL4% prefix is swapped for the variable's value, joined to the rest with no separator
     // added; when the value is empty a message is printed and the prefix is still removed.
     if (AL4_project.C_String_functions.M_Starting(X_Param, "%AL4%")) {
      X_Val = AL4_project.C_System_functions.M_Get_environment_var("AL4");
      if ("".Equals(X_Val)) {
       AL4.AL4_system.Write("%AL4% variable is not defined, can not decode path: " + X_Param + "" + '\x0D' +
        '\x0A');
      } //if
      X_Param = X_Val + AL4.AL4_system.Substring(X_Param, "%AL4%".Length, X_Param.Length - 1);
     } //if
     // F_input_dir is taken from the path of the first parameter that has one. Bare names before
     // that leave it empty.
     if ("".Equals(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_input_dir)) {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_input_dir =
       AL4_project.C_File_path.M_Extract_path(X_Param);
     } //if
     // A file counts once however many filters there are; it is processed once per filter, or once
     // with an empty filter when none were given.
     if (AL4_project.C_File_path.M_Exists(X_Param)) {
      X_Cnt++;
      AL4.AL4_system.Write("____________________ ");
      AL4.AL4_system.Write("Handling file: " + X_Param + "" + '\x0D' + '\x0A');
      if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.Count > 0) {
       // The filter count is read once before the loop; M_handle_filtering does not change
       // F_filters in the shown code.
       for (int X_K = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.Count, X_M = 0; X_M < X_K;
        X_M++) {
        X_Filter = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.get_str(X_M);
        if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
         AL4.AL4_system.check_long_operation();
        } //if
        this.THIS.Do.M_handle_filtering(X_Param, X_Filter);
       } //for
      } //if
      else {
       this.THIS.Do.M_handle_filtering(X_Param, "");
      } //if
     } //if
     else if (AL4_project.C_File_path.M_Directory_exists(X_Param)) {
      X_Cnt = X_Cnt + this.THIS.Do.M_handle_directory(X_Param);
     } //if
     else {
      // A path that is neither a file nor a directory is reported and counted as an error, and the
      // loop goes on to the next parameter.
      AL4.AL4_system.Write("It is not a file or directory: " + X_Param + "" + '\x0D' + '\x0A');
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_errors =
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_errors + 1;
     } //if
     // This is the normal loop exit: the command line has been used up.
     if ("".Equals(X_Command_line)) {
      break;
     } //if
    } //for
    // The console waits for Enter when any error was counted or no file was handled, so the
    // messages stay on screen.
    if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_errors > 0 || X_Cnt == 0) {
     AL4.AL4_system.Write("Press enter...");
     Console.ReadLine();
    } //if
   } //try
   finally {
    this.THIS.hard_link.Ref_dec_hard();
   } //try
  } //Methods_C_Web_mak.M_main_web_maket

  /// <summary>
  /// Lists the directory through M_Catalog and processes every name whose lowercase form already
  /// ends in .htm. Each file is run once per filter, or once with an empty filter, and the method
  /// returns the number of files picked, not the number of filter runs.
  /// </summary>
  public virtual int M_handle_directory(string X_Path) //AL4_project.Methods_C_Web_mak.M_handle_directory
  {
   AL4.DynAStr X_Lst = new AL4.DynAStr();
   string X_Name = "";
   string X_Name_lower = "";
   int X_Result = 0;
   string X_Filter = "";
   this.THIS.hard_link.Count += 2;
   try {
    // The list is emptied before M_Catalog fills it, so only this directory's names are walked.
    X_Lst.Delete_range(0, int.MaxValue);
    AL4_project.C_File_path.M_Catalog(X_Path, X_Lst);
    for (int X_I = X_Lst.Count, X_K = 0; X_K < X_I; X_K++) {
     X_Name = X_Lst.get_str(X_K);
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     // Only the lowercase copy is tested; the original name is what gets joined to the directory
     // path.
     X_Name_lower = AL4_project.C_String_functions.M_Lower(X_Name);
     // A name is kept only if changing its extension to .htm leaves it unchanged. "Index.HTM"
     // lowers to "index.htm" and passes, while "a.html" would become "a.htm" and is skipped.
     if (!X_Name_lower.Equals(AL4_project.C_File_path.M_Change_ext(X_Name_lower, ".htm"))) {
      continue;
     } //if
     // The count is raised before filtering, so a file whose processing fails still counts as
     // handled.
     X_Result++;
     AL4.AL4_system.Write("____________________ ");
     AL4.AL4_system.Write("Handling file: " + AL4_project.C_String_functions.M_Trailing_slash(X_Path) + X_Name +
      "" + '\x0D' + '\x0A');
     // The full path is the directory with a trailing slash plus the listed name, matching how the
     // file branch of M_main_web_maket passes full paths.
     if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.Count <= 0) {
      this.THIS.Do.M_handle_filtering(AL4_project.C_String_functions.M_Trailing_slash(X_Path) + X_Name, "");
     } //if
     else {
      for (int X_I2 = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.Count, X_J = 0; X_J < X_I2;
       X_J++) {
       X_Filter = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.get_str(X_J);
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       this.THIS.Do.M_handle_filtering(AL4_project.C_String_functions.M_Trailing_slash(X_Path) + X_Name,
        X_Filter);
      } //for
     } //if
    } //for
    return X_Result;
   } //try
   finally {
    this.THIS.hard_link.Ref_dec_hard();
    // Clearing the local list in finally frees its entries whether the loop ends normally or by an
    // exception.
    X_Lst.Clear();
   } //try
  } //Methods_C_Web_mak.M_handle_directory

  /// <summary>
  /// Runs one file through M_handle_filtering once per filter in F_filters, or once with an empty
  /// filter when the list is empty, after printing the same banner as the other entry points.
  /// </summary>
  public virtual void M_handle_file(string X_Path) //AL4_project.Methods_C_Web_mak.M_handle_file
  {
   string X_Filter = "";
   this.THIS.hard_link.Count += 2;
   try {
    AL4.AL4_system.Write("____________________ ");
    AL4.AL4_system.Write("Handling file: " + X_Path + "" + '\x0D' + '\x0A');
    if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.Count > 0) {
     for (int X_I = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.Count, X_J = 0; X_J < X_I;
      X_J++) {
      X_Filter = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.get_str(X_J);
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      this.THIS.Do.M_handle_filtering(X_Path, X_Filter);
     } //for
    } //if
    else {
     this.THIS.Do.M_handle_filtering(X_Path, "");
    } //if
   } //try
   finally {
    this.THIS.hard_link.Ref_dec_hard();
   } //try
  } //Methods_C_Web_mak.M_handle_file

  /// <summary>
  /// Processes one source file for one filter. It sets up the output name, loads the lines with
  /// charset detection, and in a first pass resolves includes, REPLACE rules, block definitions and
  /// output switches. A second pass emits the text into F_o with IF/FI skipping, $$- block
  /// insertion and link rewriting. The result is then cleaned of other filters' table cells, given
  /// a contents list if asked, and saved when changed. The current file path and filter are set for
  /// nested calls and restored on exit.
  /// </summary>
  public virtual void M_handle_filtering(string X_Path, string X_Filter) //AL4_project.Methods_C_Web_mak.M_handle_filtering
  {
   // Starts as the shared empty text-file reference and is replaced by a new text file before
   // loading, so the release in finally always has a valid reference.
   AL4.Ref_obj X_F = AL4_project.C_Text_file.NoneObj_C_Text_file.hard_link;
   string X_S = "";
   int X_Charset_q = 0;
   string X_Charset = "";
   bool X_Skip = false;
   string X_Ref = "";
   string X_Outp = "";
   bool X_Do_out = false;
   // A fresh definition record, replaced for every $$DEF+ and released in finally.
   AL4.Ref_obj X_Def = AL4_project.C_Web_mak.St_def.New();
   string X_Dname = "";
   string X_Inc_n = "";
   string X_Last = "";
   string X_Fr = "";
   string X_To = "";
   string X_Ref1 = "";
   string X_Ref2 = "";
   bool X_In_def = false;
   string X_Dname2 = "";
   int X_Def_j = 0;
   string X_Cont = "";
   string X_Add = "";
   bool X_Stop = false;
   byte X_Enc = 0;
   AL4.Ref_obj X_Wf = AL4_project.C_Text_file.NoneObj_C_Text_file.hard_link;
   this.THIS.hard_link.Count += 2;
   try {
    // Verbose mode frames each filter run with start and end lines so the log can be matched to
    // the output.
    if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_verbose) {
     AL4.AL4_system.Write("+++ handle filter " + X_Filter + "" + '\x0D' + '\x0A');
    } //if
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_Replace_fr.Clear();
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_Replace_to.Clear();
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_out_set_line = -1;
    // The replace lists are emptied and F_out_set_line is set to -1 just above, so rules and
    // output switches from an earlier file or filter do not carry over; -1 matches no line index.
    // The saved path is put back in finally, while nested calls such as M_insert_included_file
    // read the new one.
    string X_Saved_file_path = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_current_file_path;
    try {
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_current_file_path = X_Path;
     // The filter is saved and put back the same way; M_include_text and M_class_is_bad read
     // F_current_filter, not the parameter.
     string X_Saved_filter = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_current_filter;
     try {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_current_filter = X_Filter;
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_output = AL4_project.C_String_functions
       .M_Trailing_slash(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_target) +
       AL4_project.C_File_path.M_Extract_file_name(X_Path);
      // When neither the source path nor the target contains ':', the target is placed under the
      // source file's directory. For "site\a.htm" and target "Generated", the output is
      // "site\Generated\a.htm".
      if (!X_Path.Contains(":") && !((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_target.Contains(":")) {
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_output = AL4_project.C_String_functions
        .M_Trailing_slash(AL4_project.C_File_path.M_Extract_path(X_Path) +
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_target) +
        AL4_project.C_File_path.M_Extract_file_name(X_Path);
      } //if
      // With a filter, the suffix is added unless the name already ends in "_" plus one of the
      // filters: "site\Generated\a.htm" with filter RU becomes "site\Generated\a_RU.htm".
      if (!"".Equals(X_Filter) && !this.THIS.Do.M_in_filters(AL4_project.C_File_path.M_Change_ext(
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output, ""))) {
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_output = AL4_project.C_File_path.M_Change_ext(
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output, "") + "_" + X_Filter + ".htm";
      } //if
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_content = "";
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_cont.Clear();
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_ul_added = false;
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Clear();
      // The content name, contents list, list flag and source lines are reset just above; a new
      // text file object is then loaded with encoding 0 as a first read.
      AL4.AL4_object.Object_assign_hard(ref X_F, AL4_project.C_Text_file.New().Obj);
      ((AL4_project.C_Text_file) X_F.Obj.write).F_Path = X_Path;
      ((AL4_project.C_Text_file) X_F.Obj.write).F_Encoding = 0;
      ((AL4_project.C_Text_file) X_F.Obj).Do.M_Load(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source);
      // The first line holding both "<meta" and "charset=" decides the charset; the rest of that
      // line is lowercased, so a line with charset=utf-8" /> yields a value starting with utf-8.
      for (int X_I = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Count, X_K = 0; X_K < X_I; X_K++) {
       X_S = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_K);
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       if (X_S.Contains("<meta") && X_S.Contains("charset=")) {
        X_Charset_q = AL4.AL4_system.Find_str(X_S, "charset=");
        X_Charset = AL4_project.C_String_functions.M_Lower(AL4.AL4_system.Substring(X_S,
         X_Charset_q + "charset=".Length, X_S.Length - 1));
        break;
       } //if
      } //for
      // For utf-8 the first load is thrown away and the file is read again with encoding 2;
      // otherwise the encoding 0 lines are kept.
      if (AL4_project.C_String_functions.M_Starting(X_Charset, "utf-8")) {
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Clear();
       ((AL4_project.C_Text_file) X_F.Obj.write).F_Encoding = 2;
       ((AL4_project.C_Text_file) X_F.Obj).Do.M_Load(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source);
      } //if
      // An empty source counts as an error and waits for Enter before returning; the finally
      // blocks still restore the path and filter and release the references.
      if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Count == 0) {
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_errors =
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_errors + 1;
       AL4.AL4_system.Write("Source file is empty: " + X_Path + "" + '\x0D' + '\x0A');
       Console.ReadLine();
       return;
      } //if
      // Paragraph and span markup are stripped from the source lines before the directives are
      // scanned.
      AL4_project.C_Web_mak.M_remove_p_BB(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source);
      AL4_project.C_Web_mak.M_remove_span_tags(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source);
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_names.Clear();
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_def.Clear();
      // Names and definitions were cleared above; the first pass starts outside any IF block with
      // no link suffix.
      X_Skip = false;
      X_Ref = "";
      // The bound is int.MaxValue and the count is checked on each step, because $$INCLUDE inserts
      // lines into F_source while this loop walks it.
      for (int X_I2 = int.MaxValue, X_K = 0; X_K < X_I2; X_K++) {
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       if (X_K >= ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Count) {
        break;
       } //if
       // Blanking in this pass changes only the local copy; F_source keeps the original text
       // except where $$INCLUDE or $$REPLACE store a shortened line. The second pass therefore
       // sees $$FI, $$END, $$OUT= and the rest again.
       X_S = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_K);
       X_Outp = "";
       // The bound is fixed at the line's length when the loop starts; blanking keeps the length,
       // so positions after a blanked directive stay valid.
       for (int X_I3 = 0, X_J2 = X_S.Length - 1 + 1; X_I3 < X_J2; X_I3++) {
        if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
         AL4.AL4_system.check_long_operation();
        } //if
        // CompareSubstrWithStr takes an inclusive end index, so i to i+1 compares two characters
        // against "$$".
        if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 1, "$$") == 0) {
         // $$IF? and $$FI are acted on even inside a skipped block; every other directive of this
         // pass except $$REF? needs X_Skip to be false.
         if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 4, "$$IF?") == 0) {
          this.THIS.Do.M_verbose_if(AL4.AL4_system.Substring(X_S, X_I3 + 5, X_S.Length - 1), X_Skip);
          // The filter list after $$IF? is compared with the current filter; the block is skipped
          // when it does not match.
          X_Do_out = AL4_project.C_Web_mak.M_scan_and_compare_filters(X_S, X_I3, X_Filter);
          X_Skip = !X_Do_out;
          X_S = this.THIS.Do.M_skip_filters(X_S, X_I3);
         } //if
         else if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 3, "$$FI") == 0) {
          this.THIS.Do.M_verbose_fi(X_Skip);
          X_Skip = false;
          // $$FI is overwritten with four spaces, the directive's own length, so later positions
          // on the line do not move.
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I3 - 1) + AL4_project.C_Web_mak.M_spaces(4) +
           AL4.AL4_system.Substring(X_S, X_I3 + 4, X_S.Length - 1);
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 5, "$$DEF+") == 0) {
          ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_names.Add(AL4_project.C_Web_mak.M_scan_name(
           X_S, X_I3 + 6));
          // The name is recorded above. M_finish_def closes a still-open previous definition at
          // this position, so a new $$DEF+ also ends the one before it.
          this.THIS.Do.M_finish_def(X_K, X_I3, false);
          // The body starts right after the name: for "$$DEF+menu" at position 0 the start
          // position is 6 + 4 = 10.
          AL4.AL4_object.Object_assign_hard(ref X_Def, AL4_project.C_Web_mak.St_def.New().Obj);
          ((AL4_project.C_Web_mak.St_def) X_Def.Obj.write).f_Start_line = X_K;
          ((AL4_project.C_Web_mak.St_def) X_Def.Obj.write).f_Start_pos = X_I3 + 6 +
           ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_names.get_str(
           ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_names.Count - 1).Length;
          ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_def.Add(((AL4.Structure_any) X_Def.Obj)
           .Clone());
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 4, "$$END") == 0) {
          // $$END is blanked and closes the open definition at the $$END's position; a true third
          // argument makes M_finish_def report an $$END with no definitions.
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I3 - 1) + AL4_project.C_Web_mak.M_spaces(5) +
           AL4.AL4_system.Substring(X_S, X_I3 + 5, X_S.Length - 1);
          this.THIS.Do.M_finish_def(X_K, X_I3, true);
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 5, "$$OUT=") == 0) {
          // $$OUT=name sends the output to a file of that name in the current output's directory.
          // The switch is applied after the line is scanned.
          X_Dname = AL4_project.C_Web_mak.M_scan_name(X_S, X_I3 + 6);
          X_Outp = AL4_project.C_String_functions.M_Trailing_slash(AL4_project.C_File_path
           .M_Extract_path(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output)) + X_Dname;
          X_Outp = AL4_project.C_Web_mak.M_htm_ext(X_Outp);
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I3 - 1) + AL4_project.C_Web_mak.M_spaces(6 + X_Dname.Length) +
           AL4.AL4_system.Substring(X_S, X_I3 + 6 + X_Dname.Length, X_S.Length - 1);
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 9, "$$CONTENT:") == 0) {
          ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_content = AL4_project.C_Web_mak.M_scan_name(
           X_S, X_I3 + 10);
          // The contents file name is stored in F_content and the directive plus the name are
          // blanked.
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I3 - 1) + AL4_project.C_Web_mak.M_spaces(10 +
           ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_content.Length) +
           AL4.AL4_system.Substring(X_S, X_I3 + 10 + ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_content
           .Length, X_S.Length - 1);
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 9, "$$INCLUDE:") == 0) {
          // $$INCLUDE:name keeps the text before the directive on this line and inserts the file's
          // lines after it. The text following the name goes on its own line after them.
          X_Inc_n = AL4_project.C_Web_mak.M_scan_name(X_S, X_I3 + 10);
          X_Last = AL4.AL4_system.Substring(X_S, X_I3 + 10 + X_Inc_n.Length, X_S.Length - 1);
          ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_source.set_str(X_K, AL4.AL4_system.Substring(
           X_S, 0, X_I3 - 1));
          this.THIS.Do.M_insert_included_file(X_Inc_n, X_K + 1, X_Last);
          // The rest of the line is no longer scanned, and the next step starts on the first
          // inserted line, so included text is scanned for directives too, nested includes among
          // them.
          break;
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + ("$$REPLACE").Length - 1,
          "$$REPLACE") == 0) {
          // The second pattern is scanned from the end of the untrimmed first one, so the trimming
          // must come after both scans.
          X_Fr = AL4_project.C_Web_mak.M_scan_pattern(X_S, X_I3 + ("$$REPLACE").Length);
          X_To = AL4_project.C_Web_mak.M_scan_pattern(X_S, X_I3 + ("$$REPLACE").Length + X_Fr.Length);
          X_Fr = AL4_project.C_String_functions.M_Trim(X_Fr);
          // A leading "->" is removed, so "$$REPLACE [a] -> [b]" gives the pair [a] and [b] before
          // the brackets are checked.
          X_To = AL4_project.C_String_functions.M_Trim(AL4_project.C_String_functions
           .M_Remove_starting(AL4_project.C_String_functions.M_Trim(X_To), "->"));
          // The 1-based line number is passed for error messages. The line is then cut before the
          // directive and stored, so the rule is not visible in the output.
          this.THIS.Do.M_add_replace_command(X_Fr, X_To, X_K + 1);
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I3 - 1);
          ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_source.set_str(X_K, X_S);
         } //if
         else if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 5, "$$REF?") == 0) {
          // In this pass $$REF? is only blanked, and even inside a skipped block; the suffix it
          // selects is worked out in the second pass.
          X_Ref1 = AL4_project.C_Web_mak.M_scan_name(X_S, X_I3 + 6);
          X_Ref2 = AL4_project.C_Web_mak.M_scan_name(X_S, X_I3 + 6 + X_Ref1.Length + 1);
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I3 - 1) + AL4_project.C_Web_mak.M_spaces(6 + X_Ref1.Length +
           1 + X_Ref2.Length) + AL4.AL4_system.Substring(X_S, X_I3 + 6 + X_Ref1.Length + 1 + X_Ref2.Length,
           X_S.Length - 1);
         } //if
        } //if
       } //for
       // F_out_set_line holds the index of the line that last switched the output. When the second
       // pass reaches that same line, it leaves F_output and the verbose message alone.
       if (!"".Equals(X_Outp) && ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_out_set_line != X_K) {
        this.THIS.Do.M_verbose_output(X_Outp);
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_output = X_Outp;
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_out_set_line = X_K;
       } //if
      } //for
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_o.Clear();
      // F_o was cleared above; the second pass starts again outside any IF block and outside any
      // definition.
      X_Skip = false;
      X_In_def = false;
      // This pass walks F_source after all includes were inserted, so its line indexes match those
      // recorded in F_def.
      for (int X_I = 0, X_J = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Count - 1 + 1; X_I < X_J;
       X_I++) {
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       X_S = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_I);
       // Every REPLACE pair is applied to the whole line in the order recorded, before the
       // directive scan, so a replacement can also create or remove directive text.
       for (int X_I4 = 0, X_J3 = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_Replace_fr.Count - 1 + 1;
        X_I4 < X_J3; X_I4++) {
        if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
         AL4.AL4_system.check_long_operation();
        } //if
        X_S = AL4_project.C_String_functions.M_Replace_all(X_S, ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj)
         .F_Replace_fr.get_str(X_I4), ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_Replace_to
         .get_str(X_I4));
       } //for
       // X_Cont gathers the characters emitted for this line; X_Outp is reset per line so an
       // output switch is applied once.
       X_Cont = "";
       X_Outp = "";
       for (int X_I5 = 0, X_J4 = X_S.Length - 1 + 1; X_I5 < X_J4; X_I5++) {
        if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
         AL4.AL4_system.check_long_operation();
        } //if
        // Directives are blanked with spaces of the same length rather than cut out, so positions
        // already computed on the line, including the scan index, stay valid. A line holding
        // "href=" goes through the branches char by char, so a link can be rewritten by $$REF?.
        if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 1, "$$") == 0 || X_S.Contains("href=")) {
         // $$STOP! ends the whole pass at once: the text gathered so far on this line is dropped,
         // no later lines are emitted, and the file is still written.
         if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 6, "$$STOP!") == 0) {
          X_Stop = true;
          break;
         } //if
         if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 4, "$$IF?") == 0) {
          // Unlike the first pass, no verbose message is printed here; the result only sets
          // X_Skip.
          X_Skip = !AL4_project.C_Web_mak.M_scan_and_compare_filters(X_S, X_I5, X_Filter);
          X_S = this.THIS.Do.M_skip_filters(X_S, X_I5);
         } //if
         else if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 3, "$$FI") == 0) {
          X_Skip = false;
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I5 - 1) + AL4_project.C_Web_mak.M_spaces(4) +
           AL4.AL4_system.Substring(X_S, X_I5 + 4, X_S.Length - 1);
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 5, "$$DEF+") == 0) {
          // From $$DEF+ on, nothing is emitted until $$END, so a definition's body appears only
          // where it is inserted with $$-.
          X_In_def = true;
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 4, "$$END") == 0) {
          X_In_def = false;
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I5 - 1) + AL4_project.C_Web_mak.M_spaces(5) +
           AL4.AL4_system.Substring(X_S, X_I5 + 5, X_S.Length - 1);
         } //if
         else if (!X_Skip && !X_In_def && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 2, "$$-") ==
          0) {
          // $$-name looks up the definition by name; an unknown name gives -1, which
          // M_include_text reports. The text gathered so far goes to F_o first so the inserted
          // lines follow it in order.
          X_Dname2 = AL4_project.C_Web_mak.M_scan_name(X_S, X_I5 + 3);
          X_Def_j = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_names.IndexOf(X_Dname2);
          ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_o.Add(X_Cont);
          X_Cont = "";
          // The inserted lines are added to F_o directly; the text after the directive continues
          // in a new X_Cont, so it becomes a separate output line.
          this.THIS.Do.M_include_text(X_Def_j, X_Dname2, X_I);
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I5 - 1) + AL4_project.C_Web_mak.M_spaces(3 + X_Dname2.Length) +
           AL4.AL4_system.Substring(X_S, X_I5 + 3 + X_Dname2.Length, X_S.Length - 1);
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 5, "$$OUT=") == 0) {
          // The output name is worked out again from the current F_output's directory; the check
          // on F_out_set_line decides whether it is applied.
          X_Dname = AL4_project.C_Web_mak.M_scan_name(X_S, X_I5 + 6);
          X_Outp = AL4_project.C_String_functions.M_Trailing_slash(AL4_project.C_File_path
           .M_Extract_path(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output)) + X_Dname;
          X_Outp = AL4_project.C_Web_mak.M_htm_ext(X_Outp);
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I5 - 1) + AL4_project.C_Web_mak.M_spaces(6 + X_Dname.Length) +
           AL4.AL4_system.Substring(X_S, X_I5 + 6 + X_Dname.Length, X_S.Length - 1);
         } //if
         else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 9, "$$CONTENT:") == 0) {
          // The contents name was stored in the first pass, so here it is only blanked.
          X_Dname = AL4_project.C_Web_mak.M_scan_name(X_S, X_I5 + 10);
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I5 - 1) + AL4_project.C_Web_mak.M_spaces(10 + X_Dname.Length) +
           AL4.AL4_system.Substring(X_S, X_I5 + 10 + X_Dname.Length, X_S.Length - 1);
         } //if
         else if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 5, "$$REF?") == 0) {
          // The suffix chosen for the current filter stays in X_Ref for the rest of this pass and
          // changes every later href outside skipped blocks and definitions.
          X_Ref1 = AL4_project.C_Web_mak.M_scan_name(X_S, X_I5 + 6);
          X_Ref2 = AL4_project.C_Web_mak.M_scan_name(X_S, X_I5 + 6 + X_Ref1.Length + 1);
          X_Ref = AL4_project.C_Web_mak.M_if_replace_htm(X_Ref1, X_Filter, X_Ref2);
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I5 - 1) + AL4_project.C_Web_mak.M_spaces(6 + X_Ref1.Length +
           1 + X_Ref2.Length) + AL4.AL4_system.Substring(X_S, X_I5 + 6 + X_Ref1.Length + 1 + X_Ref2.Length,
           X_S.Length - 1);
         } //if
         else if (!X_Skip && !X_In_def && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I5, X_I5 + 4, "href=") == 0 &&
          !"".Equals(X_Ref)) {
          // The link target after href= is blanked and emitted here with the suffix placed before
          // its .htm; for example, with suffix _EN a target a.htm becomes a_EN.htm.
          X_Ref1 = AL4_project.C_Web_mak.M_scan_name(X_S, X_I5 + 5);
          X_S = AL4.AL4_system.Substring(X_S, 0, X_I5 - 1) + AL4_project.C_Web_mak.M_spaces(5 + X_Ref1.Length) +
           AL4.AL4_system.Substring(X_S, X_I5 + 5 + X_Ref1.Length, X_S.Length - 1);
          // Skips the blanked href target, which is emitted here with its rewritten name.
          X_I5 = X_I5 + 4 + X_Ref1.Length;
          X_Ref1 = AL4_project.C_String_functions.M_Replace(X_Ref1, ".htm", X_Ref + ".htm");
          X_Cont = X_Cont + "href=" + X_Ref1;
         } //if
         else if (!X_Skip && !X_In_def) {
          // On a line containing href= every character takes this path, so text is emitted one
          // character at a time as elsewhere.
          X_Cont = X_Cont + AL4.AL4_system.Single_symbol(X_S, X_I5);
         } //if
        } //if
        else if (!X_Skip && !X_In_def) {
         X_Cont = X_Cont + AL4.AL4_system.Single_symbol(X_S, X_I5);
        } //if
       } //for
       // Leaving the outer loop here skips the flush below, so nothing from the $$STOP! line
       // reaches F_o.
       if (X_Stop) {
        break;
       } //if
       if (!"".Equals(X_Outp) && ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_out_set_line != X_I) {
        this.THIS.Do.M_verbose_output(X_Outp);
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_output = X_Outp;
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_out_set_line = X_I;
       } //if
       // Lines that produced no text, such as empty lines or lines inside a definition, add
       // nothing to F_o; blanked directives leave spaces and still count as text.
       if (!"".Equals(X_Cont)) {
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_o.Add(X_Cont);
       } //if
      } //for
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Clear();
      // F_source is cleared just above and refilled with the emitted lines, so the cell cleanup
      // and the contents step work on the output text.
      for (int X_I6 = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_o.Count, X_J5 = 0; X_J5 < X_I6; X_J5++) {
       X_Add = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_o.get_str(X_J5);
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_source.Add(X_Add);
      } //for
      // Lines are walked from last to first because M_remove_td_bad_class shortens lines and
      // deletes lines after the current one, which leaves the lines not yet visited in place.
      for (int X_I7 = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Count - 1, X_J6 = -1;
       X_I7 > X_J6; X_I7--) {
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       // The lowercase copy is used only to find "<td"; M_class_is_bad gets the original line,
       // starting at the "d" of the tag.
       X_S = AL4_project.C_String_functions.M_Lower(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source
        .get_str(X_I7));
       for (int X_I8 = 0, X_J7 = X_S.Length - 1 + 1; X_I8 < X_J7; X_I8++) {
        if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
         AL4.AL4_system.check_long_operation();
        } //if
        if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I8, X_I8 + 2, "<td") == 0 && this.THIS.Do
         .M_class_is_bad(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_I7), X_I8 + 2)) {
         this.THIS.Do.M_remove_td_bad_class(X_I7, X_I8);
        } //if
       } //for
      } //for
      // A contents list is built only when a $$CONTENT: name was seen; this also adds anchors into
      // F_source.
      if (!"".Equals(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_content)) {
       this.THIS.Do.M_create_content();
      } //if
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_o.Clear();
      // F_o is refilled from F_source so the saved text includes the cell removals and the
      // anchors.
      for (int X_I9 = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Count, X_J8 = 0; X_J8 < X_I9;
       X_J8++) {
       X_Add = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_J8);
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_o.Add(X_Add);
      } //for
      // An output named "-.htm", for example from "$$OUT=-", writes neither the page nor its
      // contents file.
      if (!"-.htm".Equals(AL4_project.C_File_path.M_Extract_file_name(((AL4_project.C_Web_mak) this.THIS.hard_link
       .Obj).F_output))) {
       // An output name that ends in another filter's suffix is not written in this run. For
       // filters RU and EN with EN current, "a_RU" ends in "_RU" but its last 3 characters are not
       // "_EN", so nothing is saved.
       if (this.THIS.Do.M_in_filters(AL4_project.C_File_path.M_Change_ext(((AL4_project.C_Web_mak) this.THIS
        .hard_link.Obj).F_output, "")) && AL4.AL4_system.CompareSubstrWithStr(AL4_project.C_File_path
        .M_Change_ext(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output, ""), AL4_project.C_File_path
        .M_Change_ext(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output, "").Length - 1 -
        ("_" + X_Filter).Length + 1, AL4_project.C_File_path.M_Change_ext(((AL4_project.C_Web_mak) this.THIS
        .hard_link.Obj).F_output, "").Length - 1, "_" + X_Filter) != 0) {
        return;
       } //if
       // The output directory is created when missing before any file is written.
       X_S = AL4_project.C_File_path.M_Extract_path(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output);
       if (!AL4_project.C_File_path.M_Directory_exists(X_S)) {
        AL4_project.C_File_path.M_Create_dir(X_S);
       } //if
       X_Enc = 2;
       AL4.AL4_object.Object_assign_hard(ref X_Wf, AL4_project.C_Text_file.New().Obj);
       ((AL4_project.C_Text_file) X_Wf.Obj.write).F_Path = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj)
        .F_output;
       ((AL4_project.C_Text_file) X_Wf.Obj.write).F_Encoding = X_Enc;
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_output = AL4_project.C_Web_mak.M_replace_all(
        AL4_project.C_Web_mak.M_replace_all(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output, "\\\\",
        "\\"), "//", "/");
       // The path was put on the writer before doubled slashes and backslashes were collapsed. The
       // collapsed F_output is what the verbose line prints and what the contents path below is
       // built from.
       if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_verbose) {
        AL4.AL4_system.Write("... Output to: " + ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output + "" +
         '\x0D' + '\x0A');
       } //if
       // M_same changes the list it is given: trailing blank lines are removed and lines are split
       // after each <br...> tag, so that is the form saved here. A file with the same lines is not
       // written again.
       if (!this.THIS.Do.M_same(((AL4_project.C_Text_file) X_Wf.Obj).F_Path, ((AL4_project.C_Web_mak) this.THIS
        .hard_link.Obj).F_o)) {
        AL4.AL4_system.Write("... saving file: " + ((AL4_project.C_Text_file) X_Wf.Obj).F_Path + "" + '\x0D' +
         '\x0A');
        ((AL4_project.C_Text_file) X_Wf.Obj).Do.M_Save(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_o);
       } //if
      } //if
      else {
       return;
      } //if
      // The contents file is written next to the output page, and only when headings produced
      // entries, using the same compare-before-save rule.
      if (!"".Equals(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_content) &&
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_cont.Count > 0) {
       ((AL4_project.C_Text_file) X_Wf.Obj.write).F_Path = AL4_project.C_File_path.M_Extract_path(
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output) +
        ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_content;
       if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_verbose) {
        AL4.AL4_system.Write("... Content to: " + ((AL4_project.C_Text_file) X_Wf.Obj).F_Path + "" + '\x0D' +
         '\x0A');
       } //if
       if (!this.THIS.Do.M_same(((AL4_project.C_Text_file) X_Wf.Obj).F_Path, ((AL4_project.C_Web_mak) this.THIS
        .hard_link.Obj).F_cont)) {
        AL4.AL4_system.Write("... saving content file: " + ((AL4_project.C_Text_file) X_Wf.Obj).F_Path + "" +
         '\x0D' + '\x0A');
        ((AL4_project.C_Text_file) X_Wf.Obj).Do.M_Save(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_cont);
       } //if
      } //if
     } //try
     finally {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_current_filter = X_Saved_filter;
     } //try
    } //try
    finally {
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_current_file_path = X_Saved_file_path;
    } //try
    // Printed only on the normal path; the early returns above skip it.
    if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_verbose) {
     AL4.AL4_system.Write("--- end of filter " + X_Filter + "" + '\x0D' + '\x0A');
    } //if
   } //try
   catch (System.OutOfMemoryException X) {
    AL4.AL4_system.Any_exception(X);
    if (AL4.AL4_system.Recursion_counter > 1) {
     throw;
    } //if
    return;
   } //try
   finally {
    // Every reference taken in this method is released here, including the readers and the
    // definition record.
    this.THIS.hard_link.Ref_dec_hard();
    X_F.Ref_dec_hard();
    X_Def.Ref_dec_hard();
    X_Wf.Ref_dec_hard();
   } //try
  } //Methods_C_Web_mak.M_handle_filtering

  /// <summary>
  /// Checks one $$REPLACE rule and stores it: after M_resymboled and trimming, both sides must be
  /// wrapped in square brackets. "[a]" and "[b]" are stored as a and b at the same index of
  /// F_Replace_fr and F_Replace_to.
  /// </summary>
  public virtual void M_add_replace_command(string X_Fr, string X_To, int X_Line) //AL4_project.Methods_C_Web_mak.M_add_replace_command
  {
   string X_Frc = "";
   string X_Toc = "";
   try {
    X_Frc = AL4_project.C_String_functions.M_Trim(AL4_project.C_Web_mak.M_resymboled(X_Fr));
    // A leading "->" is removed a second time, after M_resymboled, so the arrow is dropped
    // whichever form it arrives in.
    X_Toc = AL4_project.C_String_functions.M_Trim(AL4_project.C_String_functions.M_Remove_starting(
     AL4_project.C_String_functions.M_Trim(AL4_project.C_Web_mak.M_resymboled(X_To)), "->"));
    // A bad rule is reported with its 1-based line number and the processed texts in braces,
    // counted as an error and not stored; the two lists keep equal lengths.
    if (!"[".Equals(AL4.AL4_system.Single_symbol(X_Frc, 0)) ||
     !"]".Equals(AL4.AL4_system.Single_symbol(X_Frc, X_Frc.Length - 1)) ||
     !"[".Equals(AL4.AL4_system.Single_symbol(X_Toc, 0)) ||
     !"]".Equals(AL4.AL4_system.Single_symbol(X_Toc, X_Toc.Length - 1))) {
     AL4.AL4_system.Write("error defining $$REPLACE in line " + AL4.AL4_system.Str(X_Line) + ": {" +
      X_Frc + "} {" + X_Toc + "}" + '\x0D' + '\x0A');
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_errors =
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_errors + 1;
     return;
    } //if
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_Replace_fr.Add(AL4.AL4_system.Substring(X_Frc, 1,
     X_Frc.Length - 1 - 1));
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_Replace_to.Add(AL4.AL4_system.Substring(X_Toc, 1,
     X_Toc.Length - 1 - 1));
   } //try
   catch (System.OutOfMemoryException X) {
    // Out of memory is logged and passed on only when nested in another counted call.
    AL4.AL4_system.Any_exception(X);
    if (AL4.AL4_system.Recursion_counter > 1) {
     throw;
    } //if
   } //try
  } //Methods_C_Web_mak.M_add_replace_command

  /// <summary>
  /// Reports whether X_Lines match the file at X_Path. When that file is missing, a file of the
  /// same name in the compare directory is used instead. Trailing blank lines are dropped on both
  /// sides and X_Lines are split at &lt;br tags before an exact line-by-line comparison. A match
  /// found in the compare directory also copies that file to X_Path.
  /// </summary>
  public virtual bool M_same(string X_Path, AL4.ArrayStr X_Lines) //AL4_project.Methods_C_Web_mak.M_same
  {
   string X_Path0 = "";
   AL4.Ref_obj X_S = AL4_project.C_Stream.NoneObj_C_Stream.hard_link;
   AL4.DynAStr X_Saved = new AL4.DynAStr();
   AL4.Ref_obj X_F1 = AL4_project.C_File_stream.NoneObj_C_File_stream.hard_link;
   int X_Q = 0;
   bool X_From_compare = false;
   string X_Line = "";
   int X_Pbr = 0;
   AL4.Ref_obj X_F2 = AL4_project.C_File_stream.NoneObj_C_File_stream.hard_link;
   int X_I = 0;
   AL4.DynAStr X_New_lines = new AL4.DynAStr();
   string X_Str2 = "";
   bool X_Same_result = false;
   this.THIS.hard_link.Count += 2;
   try {
    // The existing file is read through a stream whose encoding is detected and then set to 2,
    // line by line until the stream reports its end.
    if (AL4_project.C_File_path.M_Exists(X_Path)) {
     X_Path0 = X_Path;
     // X_S first holds the shared empty stream so it can be released in finally even if no file is
     // read.
     AL4.AL4_object.Object_assign_hard(ref X_S, AL4_project.C_Stream.NoneObj_C_Stream.hard_link.Obj);
     X_Saved.Delete_range(0, int.MaxValue);
     AL4.AL4_object.Object_assign_hard_noincref(ref X_F1, AL4_project.C_File_stream.M_Read_file_stream(X_Path0)
      .Obj);
     AL4.AL4_object.Object_assign_hard(ref X_S, X_F1.Obj);
     ((AL4_project.C_Stream) X_S.Obj).Do.M_Detect_encoding();
     ((AL4_project.C_Stream) X_S.Obj).Do.M_Set_encoding(2);
     // The stream size plus one is only an upper limit on the number of lines; the loop ends when
     // M_Ended reports the end.
     for (X_I = 0, X_Q = AL4.AL4_system.RealAsInt(((AL4_project.C_Stream) X_S.Obj).Do.M_Size()) + 1; X_I < X_Q;
      X_I++) {
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      if (((AL4_project.C_Stream) X_S.Obj).Do.M_Ended()) {
       break;
      } //if
      X_Saved.Add(((AL4_project.C_Stream) X_S.Obj).Do.M_Get_line());
     } //for
     ((AL4_project.C_Stream) X_S.Obj).Do.M_Close();
    } //if
    else {
     // When the target does not exist, a file of the same name in the compare directory can stand
     // in for it; X_From_compare records this for the copy at the end.
     if (!"".Equals(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_directory_compare) &&
      AL4_project.C_File_path.M_Exists(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_directory_compare +
      AL4_project.C_File_path.M_Extract_file_name(X_Path))) {
      X_From_compare = true;
      X_Path0 = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_directory_compare +
       AL4_project.C_File_path.M_Extract_file_name(X_Path);
      AL4.AL4_object.Object_assign_hard_noincref(ref X_F2, AL4_project.C_File_stream.M_Read_file_stream(
       X_Path0).Obj);
      AL4.AL4_object.Object_assign_hard(ref X_S, X_F2.Obj);
      ((AL4_project.C_Stream) X_S.Obj).Do.M_Detect_encoding();
      ((AL4_project.C_Stream) X_S.Obj).Do.M_Set_encoding(2);
      for (X_I = 0, X_Q = AL4.AL4_system.RealAsInt(((AL4_project.C_Stream) X_S.Obj).Do.M_Size()) + 1; X_I <
       X_Q; X_I++) {
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       if (((AL4_project.C_Stream) X_S.Obj).Do.M_Ended()) {
        break;
       } //if
       X_Saved.Add(((AL4_project.C_Stream) X_S.Obj).Do.M_Get_line());
      } //for
      ((AL4_project.C_Stream) X_S.Obj).Do.M_Close();
     } //if
    } //if
    // Trailing lines that are empty after trimming are removed from the saved text; removal stops
    // at the first line with content.
    for (X_I = X_Saved.Count - 1, X_Q = 0 - 1; X_I > X_Q; X_I--) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     if (!"".Equals(AL4_project.C_String_functions.M_Trim(X_Saved.get_str(X_I)))) {
      break;
     } //if
     X_Saved.Delete(X_I);
    } //for
    // The same trimming is done on X_Lines, which is the caller's list, so the caller sees the
    // shortened list.
    for (X_I = X_Lines.Count - 1, X_Q = 0 - 1; X_I > X_Q; X_I--) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     if (!"".Equals(AL4_project.C_String_functions.M_Trim(X_Lines.get_str(X_I)))) {
      break;
     } //if
     X_Lines.Delete(X_I);
    } //for
    // imin of a value with itself is that value, so this walks X_Lines from last to first;
    // inserting the split pieces at the current index leaves earlier lines where they are.
    for (X_I = AL4.AL4_system.imin(X_Lines.Count - 1, X_Lines.Count - 1), X_Q = 0 - 1; X_I > X_Q; X_I--) {
     X_Line = X_Lines.get_str(X_I);
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     if (!X_Line.Contains("<br")) {
      continue;
     } //if
     X_New_lines.Delete_range(0, int.MaxValue);
     X_New_lines.Clear();
     // Line length plus one bounds the number of splits, since each round takes at least one "<br"
     // off the remaining text.
     for (int X_I2 = 0, X_J = X_Line.Length + 1; X_I2 < X_J; X_I2++) {
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      // Each piece keeps its own tag. "a<br>b<br/>c" becomes "a<br>", "b<br/>" and "c"; a line
      // ending in "<br>" also gives a final empty piece.
      X_Pbr = AL4.AL4_system.Find_str(X_Line, "<br");
      if (X_Pbr < 0) {
       X_New_lines.Add(X_Line);
       break;
      } //if
      X_New_lines.Add(AL4.AL4_system.Substring(X_Line, 0, X_Pbr - 1));
      X_Line = AL4.AL4_system.Substring(X_Line, X_Pbr, X_Line.Length - 1);
      X_Pbr = AL4.AL4_system.Find_str(X_Line, ">");
      X_New_lines.set_str(X_New_lines.Count - 1, X_New_lines.get_str(X_New_lines.Count - 1) +
       AL4.AL4_system.Substring(X_Line, 0, X_Pbr));
      X_Line = AL4.AL4_system.Substring(X_Line, X_Pbr + 1, X_Line.Length - 1);
     } //for
     // The original line is replaced by its pieces, inserted at the same index in reverse so they
     // end up in order.
     X_Lines.Delete(X_I);
     for (int X_I2 = AL4.AL4_system.imin(X_New_lines.Count - 1, X_New_lines.Count - 1), X_J = 0 - 1; X_I2 > X_J;
      X_I2--) {
      X_Str2 = X_New_lines.get_str(X_I2);
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      X_Lines.Insert(X_I, X_Str2);
     } //for
    } //for
    // Different line counts mean a difference; X_Same_result is still false here.
    if (X_Saved.Count != X_Lines.Count) {
     return X_Same_result;
    } //if
    for (X_I = 0, X_Q = X_Lines.Count; X_I < X_Q; X_I++) {
     X_Line = X_Lines.get_str(X_I);
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     // Lines are compared exactly, with case and inner spaces counting.
     if (!X_Saved.get_str(X_I).Equals(X_Line)) {
      return X_Same_result;
     } //if
    } //for
    // When the match came from the compare directory, that file is copied to the target path. The
    // caller then skips saving, yet the target still exists.
    if (X_From_compare) {
     AL4_project.C_File_path.M_Copy_file(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_directory_compare +
      AL4_project.C_File_path.M_Extract_file_name(X_Path), X_Path);
    } //if
    X_Same_result = true;
    return X_Same_result;
   } //try
   catch (System.OutOfMemoryException X) {
    // After out of memory the result is false, so the caller saves the file.
    AL4.AL4_system.Any_exception(X);
    if (AL4.AL4_system.Recursion_counter > 1) {
     throw;
    } //if
    return false;
   } //try
   finally {
    this.THIS.hard_link.Ref_dec_hard();
    X_S.Ref_dec_hard();
    X_Saved.Clear();
    X_F1.Ref_dec_hard();
    X_F2.Ref_dec_hard();
    X_New_lines.Clear();
   } //try
  } //Methods_C_Web_mak.M_same

  /// <summary>
  /// Blanks "$$IF?" and the first filter name at X_Pos and, if a comma follows, one more name,
  /// keeping the line length. For "$$IF?RU,EN x" at 0, the first step leaves 7 spaces + ",EN x" and
  /// the second turns ",EN" into spaces. A third name after another comma stays in the text.
  /// </summary>
  public virtual string M_skip_filters(string X_S, int X_Pos) //AL4_project.Methods_C_Web_mak.M_skip_filters
  {
   string X_Filter_name = "";
   int X_J = 0;
   string X_Res = "";
   X_Res = X_S;
   X_Filter_name = AL4_project.C_Web_mak.M_scan_name(X_S, 5 + X_Pos);
   X_J = 5 + X_Pos + X_Filter_name.Length;
   X_Res = AL4.AL4_system.Substring(X_S, 0, X_Pos - 1) + AL4_project.C_Web_mak.M_spaces(5 + X_Filter_name
    .Length) + AL4.AL4_system.Substring(X_S, X_J, X_S.Length - 1);
   if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_verbose) {
    AL4.AL4_system.Write("|||" + X_S + "" + '\x0D' + '\x0A' + "-->" + X_Res + "" + '\x0D' + '\x0A');
   } //if
   // The comma is looked for in the original line; both strings have the same length, so positions
   // match.
   if (!",".Equals(AL4.AL4_system.Single_symbol(X_S, X_J))) {
    return X_Res;
   } //if
   X_Filter_name = AL4_project.C_Web_mak.M_scan_name(X_Res, X_J + 1);
   X_Res = AL4.AL4_system.Substring(X_Res, 0, X_J - 1) + AL4_project.C_Web_mak.M_spaces(1 + X_Filter_name.Length) +
    AL4.AL4_system.Substring(X_Res, X_J + 1 + X_Filter_name.Length, X_Res.Length - 1);
   if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_verbose) {
    AL4.AL4_system.Write("\\\\\\" + X_S + "" + '\x0D' + '\x0A' + "-->" + X_Res + "" + '\x0D' + '\x0A');
   } //if
   return X_Res;
  } //Methods_C_Web_mak.M_skip_filters

  /// <summary>
  /// True when the name ends in "_" plus any filter in F_filters, e.g. "a_RU" with filters RU,EN;
  /// the current filter is not singled out.
  /// </summary>
  public virtual bool M_in_filters(string X_Name) //AL4_project.Methods_C_Web_mak.M_in_filters
  {
   bool X_In_filters = false;
   string X_Filter = "";
   for (int X_I = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.Count, X_J = 0; X_J < X_I; X_J++) {
    X_Filter = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters.get_str(X_J);
    if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
     AL4.AL4_system.check_long_operation();
    } //if
    if (!AL4_project.C_String_functions.M_Ending(X_Name, "_" + X_Filter)) {
     continue;
    } //if
    X_In_filters = true;
    break;
   } //for
   return X_In_filters;
  } //Methods_C_Web_mak.M_in_filters

  /// <summary>
  /// Verbose log of an $$IF? with its condition text and the skip state before the test.
  /// </summary>
  public virtual void M_verbose_if(string X_Cond, bool X_Skip) //AL4_project.Methods_C_Web_mak.M_verbose_if
  {
   if (!((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_verbose) {
    return;
   } //if
   AL4.AL4_system.Write("... found $$IF?" + X_Cond + ", skipped=" + AL4.AL4_system.Str(X_Skip) + '\x0D' + '\x0A');
  } //Methods_C_Web_mak.M_verbose_if

  /// <summary>
  /// Verbose log of an $$FI with the skip state it ends.
  /// </summary>
  public virtual void M_verbose_fi(bool X_Skip) //AL4_project.Methods_C_Web_mak.M_verbose_fi
  {
   if (!((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_verbose) {
    return;
   } //if
   AL4.AL4_system.Write("... found $$FI, was skipping=" + AL4.AL4_system.Str(X_Skip) + '\x0D' + '\x0A');
  } //Methods_C_Web_mak.M_verbose_fi

  /// <summary>
  /// Verbose log of an output file switch.
  /// </summary>
  public virtual void M_verbose_output(string X_Output) //AL4_project.Methods_C_Web_mak.M_verbose_output
  {
   if (!((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_verbose) {
    return;
   } //if
   AL4.AL4_system.Write("... output set to: " + X_Output + "" + '\x0D' + '\x0A');
  } //Methods_C_Web_mak.M_verbose_output

  /// <summary>
  /// Reads a file named relative to the current source file's directory. It cuts the file to the
  /// part between its start and stop markers and inserts the lines into F_source at X_Y, followed
  /// by X_Last as one more line. The charset check and reload work as in M_handle_filtering.
  /// </summary>
  public virtual void M_insert_included_file(string X_File_n, int X_Y, string X_Last) //AL4_project.Methods_C_Web_mak.M_insert_included_file
  {
   AL4.Ref_obj X_F = AL4_project.C_Text_file.NoneObj_C_Text_file.hard_link;
   AL4.DynAStr X_Lines = new AL4.DynAStr();
   string X_S = "";
   int X_P = 0;
   string X_Charset = "";
   int X_J = 0;
   int X_I = 0;
   int X_Dp = 0;
   string X_S3 = "";
   this.THIS.hard_link.Count += 2;
   try {
    AL4.AL4_object.Object_assign_hard(ref X_F, AL4_project.C_Text_file.New().Obj);
    ((AL4_project.C_Text_file) X_F.Obj.write).F_Path = AL4_project.C_File_path.M_Extract_path(
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_current_file_path) + X_File_n;
    ((AL4_project.C_Text_file) X_F.Obj.write).F_Encoding = 0;
    // A missing include is reported, counted as an error and waits for Enter, and the load then
    // still runs, so the include may add no lines.
    if (!AL4_project.C_File_path.M_Exists(((AL4_project.C_Text_file) X_F.Obj).F_Path)) {
     AL4.AL4_system.Write("file to include is not found: " + ((AL4_project.C_Text_file) X_F.Obj).F_Path);
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_errors =
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_errors + 1;
     Console.ReadLine();
    } //if
    // The list is emptied before loading so only this file's lines are used.
    X_Lines.Delete_range(0, int.MaxValue);
    ((AL4_project.C_Text_file) X_F.Obj).Do.M_Load(X_Lines);
    for (int X_I2 = X_Lines.Count, X_J2 = 0; X_J2 < X_I2; X_J2++) {
     X_S = X_Lines.get_str(X_J2);
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     if (X_S.Contains("<meta") && X_S.Contains("charset=")) {
      X_P = AL4.AL4_system.Find_str(X_S, "charset=");
      X_Charset = AL4_project.C_String_functions.M_Lower(AL4.AL4_system.Substring(X_S, X_P + "charset="
       .Length, X_S.Length - 1));
      break;
     } //if
    } //for
    if (AL4_project.C_String_functions.M_Starting(X_Charset, "utf-8")) {
     X_Lines.Clear();
     ((AL4_project.C_Text_file) X_F.Obj.write).F_Encoding = 2;
     ((AL4_project.C_Text_file) X_F.Obj).Do.M_Load(X_Lines);
    } //if
    // A line that is exactly "$$START" removes itself and all lines before it.
    if (X_Lines.Contains("$$START")) {
     X_J = X_Lines.IndexOf("$$START");
     for (X_I = X_J, X_J = 0 - 1; X_I > X_J; X_I--) {
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      X_Lines.Delete(X_I);
     } //for
    } //if
    AL4_project.C_Web_mak.M_remove_span_tags(X_Lines);
    for (int X_I2 = X_Lines.Count, X_J2 = 0; X_J2 < X_I2; X_J2++) {
     X_S = X_Lines.get_str(X_J2);
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     // The first line containing "$$START!" keeps only the text after the marker, and every line
     // before it is removed.
     X_Dp = AL4.AL4_system.Find_str(X_S, "$$START!");
     if (X_Dp >= 0) {
      X_S3 = AL4.AL4_system.Substring(X_S, X_Dp, X_S.Length - 1);
      X_Lines.set_str(X_J2, X_S3);
      if (AL4_project.C_String_functions.M_Starting(X_S3, "$$START!")) {
       X_Lines.set_str(X_J2, AL4.AL4_system.Substring(X_S3, "$$START!".Length, X_S3.Length - 1));
      } //if
      for (X_I = X_J2 - 1, X_J = -1; X_I > X_J; X_I--) {
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       X_Lines.Delete(X_I);
      } //for
      break;
     } //if
    } //for
    for (int X_I2 = X_Lines.Count, X_J2 = 0; X_J2 < X_I2; X_J2++) {
     X_S = X_Lines.get_str(X_J2);
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     // The first line containing "$$STOP!" keeps only the text before the marker, and every line
     // after it is removed.
     X_Dp = AL4.AL4_system.Find_str(X_S, "$$STOP!");
     if (X_Dp >= 0) {
      X_Lines.set_str(X_J2, AL4.AL4_system.Substring(X_S, 0, X_Dp - 1));
      for (X_I = X_Lines.Count - 1, X_J = X_J2 + 1 - 1; X_I > X_J; X_I--) {
       if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
        AL4.AL4_system.check_long_operation();
       } //if
       X_Lines.Delete(X_I);
      } //for
      break;
     } //if
    } //for
    for (int X_I2 = X_Lines.Count, X_J2 = 0; X_J2 < X_I2; X_J2++) {
     X_S = X_Lines.get_str(X_J2);
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Insert(X_Y + X_J2, X_S);
    } //for
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Insert(X_Y + X_Lines.Count, X_Last);
   } //try
   catch (System.OutOfMemoryException X) {
    // Out of memory is logged and passed on only when nested in another counted call.
    AL4.AL4_system.Any_exception(X);
    if (AL4.AL4_system.Recursion_counter > 1) {
     throw;
    } //if
    return;
   } //try
   finally {
    this.THIS.hard_link.Ref_dec_hard();
    X_F.Ref_dec_hard();
    X_Lines.Clear();
   } //try
  } //Methods_C_Web_mak.M_insert_included_file

  /// <summary>
  /// Emits definition X_J into F_o. It copies the definition's lines from F_source, cuts the first
  /// line at the start position and the last at the $$END position, applies the REPLACE rules and
  /// expands IF/FI, $$REF?, href and nested $$- insertions line by line. X_Line_from is used only
  /// in messages.
  /// </summary>
  public virtual void M_include_text(int X_J, string X_Name_ins, int X_Line_from) //AL4_project.Methods_C_Web_mak.M_include_text
  {
   // The depth check throws before the counter is raised and outside the try, so the exception is
   // caught by the calling level of this method.
   if (AL4.AL4_system.Recursion_counter > AL4.AL4_system.Max_recursion_deep) {
    throw new AL4.TooDeepRecursionException();
   } //if
   AL4.AL4_system.Recursion_counter++;
   AL4.DynAStr X_Def_lines = new AL4.DynAStr();
   bool X_Skip = false;
   string X_Ref = "";
   string X_S = "";
   string X_Outp = "";
   int X_Ref_pos = 0;
   string X_Dname = "";
   int X_Inc_n = 0;
   string X_Ref1 = "";
   string X_Ref2 = "";
   try {
    // A name not found in F_names arrives as -1 and is reported with the line number and counted
    // as an error.
    if (X_J < 0) {
     AL4.AL4_system.Write("Define with name [" + X_Name_ins + "] was not found to insert at line " +
      AL4.AL4_system.Str(X_Line_from) + '\x0D' + '\x0A');
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_errors =
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_errors + 1;
     return;
    } //if
    X_Def_lines.Delete_range(0, int.MaxValue);
    for (int X_I2 = ((AL4_project.C_Web_mak.St_def) ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_def
     .get_obj(X_J).Obj).f_Start_line, X_J2 = ((AL4_project.C_Web_mak.St_def) ((AL4_project.C_Web_mak) this.THIS
     .hard_link.Obj).F_def.get_obj(X_J).Obj).f_End_line + 1; X_I2 < X_J2; X_I2++) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     X_Def_lines.Add(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_I2));
    } //for
    // The last line is cut before the start line, so on a one-line definition both positions still
    // refer to the original text. "$$DEF+m hello $$END" becomes "$$DEF+m hello " and then " hello
    // ".
    X_Def_lines.set_str(X_Def_lines.Count - 1, AL4.AL4_system.Substring(X_Def_lines.get_str(X_Def_lines.Count -
     1), 0, ((AL4_project.C_Web_mak.St_def) ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_def.get_obj(X_J)
     .Obj).f_End_pos - 1));
    X_Def_lines.set_str(0, AL4.AL4_system.Substring(X_Def_lines.get_str(0), ((AL4_project.C_Web_mak.St_def)
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_def.get_obj(X_J).Obj).f_Start_pos,
     X_Def_lines.get_str(0).Length - 1));
    X_Skip = false;
    X_Ref = "";
    for (int X_I3 = X_Def_lines.Count, X_J3 = 0; X_J3 < X_I3; X_J3++) {
     X_S = X_Def_lines.get_str(X_J3);
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     // The REPLACE rules recorded in the first pass of M_handle_filtering apply to inserted text
     // as well.
     for (int X_I5 = 0, X_J5 = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_Replace_fr.Count - 1 + 1;
      X_I5 < X_J5; X_I5++) {
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      X_S = AL4_project.C_String_functions.M_Replace_all(X_S, ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj)
       .F_Replace_fr.get_str(X_I5), ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_Replace_to.get_str(
       X_I5));
     } //for
     X_Outp = "";
     X_Ref_pos = 0;
     for (int X_I6 = 0, X_J6 = X_S.Length - 1 + 1; X_I6 < X_J6; X_I6++) {
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      // Characters of an href target already emitted with its new suffix are skipped.
      if (X_I6 < X_Ref_pos) {
       continue;
      } //if
      if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I6, X_I6 + 1, "$$") != 0 &&
       !X_S.Contains("href=")) {
       if (!X_Skip) {
        X_Outp = X_Outp + AL4.AL4_system.Single_symbol(X_S, X_I6);
       } //if
       continue;
      } //if
      if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I6, X_I6 + 4, "$$IF?") == 0) {
       X_Dname = AL4_project.C_Web_mak.M_scan_name(X_S, X_I6 + 5);
       // Inside a definition $$IF? compares one name with F_current_filter exactly, and only that
       // name is blanked, unlike M_scan_and_compare_filters in the main passes.
       X_Skip = !((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_current_filter.Equals(X_Dname);
       X_S = AL4.AL4_system.Substring(X_S, 0, X_I6 - 1) + AL4_project.C_Web_mak.M_spaces(5 + X_Dname.Length) +
        AL4.AL4_system.Substring(X_S, X_I6 + 5 + X_Dname.Length, X_S.Length - 1);
      } //if
      else if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I6, X_I6 + 3, "$$FI") == 0) {
       X_Skip = false;
       X_S = AL4.AL4_system.Substring(X_S, 0, X_I6 - 1) + AL4_project.C_Web_mak.M_spaces(4) +
        AL4.AL4_system.Substring(X_S, X_I6 + 4, X_S.Length - 1);
      } //if
      else if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I6, X_I6 + 4, "$$END") == 0) {
       // $$END ends the current line; text after it on that line is not emitted, and the next line
       // continues.
       break;
      } //if
      else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I6, X_I6 + 2, "$$-") == 0) {
       X_Dname = AL4_project.C_Web_mak.M_scan_name(X_S, X_I6 + 3);
       X_Inc_n = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_names.IndexOf(X_Dname);
       ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_o.Add(X_Outp);
       X_Outp = "";
       this.THIS.Do.M_include_text(X_Inc_n, X_Dname, X_Line_from + X_J3);
       X_S = AL4.AL4_system.Substring(X_S, 0, X_I6 - 1) + AL4_project.C_Web_mak.M_spaces(3 + X_Dname.Length) +
        AL4.AL4_system.Substring(X_S, X_I6 + 3 + X_Dname.Length, X_S.Length - 1);
      } //if
      else if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I6, X_I6 + 5, "$$REF?") == 0) {
       X_Ref1 = AL4_project.C_Web_mak.M_scan_name(X_S, X_I6 + 6);
       X_Ref2 = AL4_project.C_Web_mak.M_scan_name(X_S, X_I6 + 6 + X_Ref1.Length + 1);
       // The suffix is chosen for F_current_filter, which M_handle_filtering set for this run.
       X_Ref = AL4_project.C_Web_mak.M_if_replace_htm(X_Ref1, ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj)
        .F_current_filter, X_Ref2);
       X_S = AL4.AL4_system.Substring(X_S, 0, X_I6 - 1) + AL4_project.C_Web_mak.M_spaces(6 + X_Ref1.Length +
        1 + X_Ref2.Length) + AL4.AL4_system.Substring(X_S, X_I6 + 6 + X_Ref1.Length + 1 + X_Ref2.Length,
        X_S.Length - 1);
      } //if
      else if (!X_Skip && AL4.AL4_system.CompareSubstrWithStr(X_S, X_I6, X_I6 + 4, "href=") == 0) {
       X_Ref1 = AL4_project.C_Web_mak.M_scan_name(X_S, X_I6 + 5);
       X_S = AL4.AL4_system.Substring(X_S, 0, X_I6 - 1) + AL4_project.C_Web_mak.M_spaces(5 + X_Ref1.Length) +
        AL4.AL4_system.Substring(X_S, X_I6 + 5 + X_Ref1.Length, X_S.Length - 1);
       X_Ref_pos = X_I6 + 5 + X_Ref1.Length;
       X_Ref1 = AL4_project.C_String_functions.M_Replace(X_Ref1, ".htm", X_Ref + ".htm");
       X_Outp = X_Outp + "href=" + X_Ref1;
      } //if
      else if (!X_Skip) {
       X_Outp = X_Outp + AL4.AL4_system.Single_symbol(X_S, X_I6);
      } //if
     } //for
     // Each definition line that produced text becomes one F_o line.
     if (!"".Equals(X_Outp)) {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_o.Add(X_Outp);
     } //if
    } //for
   } //try
   catch (System.OutOfMemoryException X) {
    AL4.AL4_system.Any_exception(X);
    if (AL4.AL4_system.Recursion_counter > 1) {
     throw;
    } //if
    return;
   } //try
   catch (AL4.TooDeepRecursionException X) {
    AL4.AL4_system.Any_exception(X);
    if (AL4.AL4_system.Recursion_counter > 1) {
     throw;
    } //if
    return;
   } //try
   finally {
    // Lowers the counter raised before the try, on every exit path.
    AL4.AL4_system.Recursion_counter--;
    X_Def_lines.Clear();
   } //try
  } //Methods_C_Web_mak.M_include_text

  /// <summary>
  /// Closes the most recent definition if it is still open by setting its end line and end
  /// position; a definition whose end line is above zero counts as closed. With X_Must set, an
  /// $$END that has no definition at all is reported but not counted as an error.
  /// </summary>
  public virtual void M_finish_def(int X_Y, int X_X, bool X_Must) //AL4_project.Methods_C_Web_mak.M_finish_def
  {
   AL4.Ref_obj X_Def = AL4_project.C_Web_mak.St_def.New();
   try {
    if (X_Must && ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_def.Count == 0) {
     AL4.AL4_system.Write("Command $$END at line " + AL4.AL4_system.Str(X_Y) + ": there are no $$DEF to end" +
      '\x0D' + '\x0A');
    } //if
    if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_def.Count == 0 || ((AL4_project.C_Web_mak.St_def)
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_def.get_obj(((AL4_project.C_Web_mak) this.THIS.hard_link
     .Obj).F_def.Count - 1).Obj).f_End_line > 0) {
     return;
    } //if
    // The entry is read as a clone, changed and stored back as a clone, matching how $$DEF+ adds
    // entries to F_def.
    AL4.AL4_object.Object_assign_hard(ref X_Def, ((AL4.Structure_any) ((AL4_project.C_Web_mak) this.THIS.hard_link
     .Obj).F_def.get_obj(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_def.Count - 1).Obj).Clone().Obj);
    ((AL4_project.C_Web_mak.St_def) X_Def.Obj.write).f_End_line = X_Y;
    ((AL4_project.C_Web_mak.St_def) X_Def.Obj.write).f_End_pos = X_X;
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_def.set_obj(((AL4_project.C_Web_mak) this.THIS
     .hard_link.Obj).F_def.Count - 1, ((AL4.Structure_any) X_Def.Obj).Clone());
   } //try
   finally {
    X_Def.Ref_dec_hard();
   } //try
  } //Methods_C_Web_mak.M_finish_def

  /// <summary>
  /// From position X_X to the next "&gt;", looks for " class=" and reads the class name, removing
  /// surrounding double quotes. The class is bad when the current filter does not end with it and
  /// M_class_in finds it among F_filters. With filters RU,EN and EN current, class "RU" is bad and
  /// class "EN" is not.
  /// </summary>
  public virtual bool M_class_is_bad(string X_S, int X_X) //AL4_project.Methods_C_Web_mak.M_class_is_bad
  {
   string X_LS = "";
   int X_I = 0;
   string X_Cls = "";
   bool X_Cls_bad = false;
   X_LS = AL4_project.C_String_functions.M_Lower(X_S);
   int X_J = X_LS.Length - 1 + 1;
   for (X_I = X_X; X_I < X_J; X_I++) {
    if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
     AL4.AL4_system.check_long_operation();
    } //if
    // Classes are read up to the end of the tag, as M_is_class_BB reads them.
    if (">".Equals(AL4.AL4_system.Single_symbol(X_LS, X_I))) {
     return X_Cls_bad;
    } //if
    if (AL4.AL4_system.CompareSubstrWithStr(X_LS, X_I, X_I + 6, " class=") != 0) {
     continue;
    } //if
    // The match is found in the lowercase copy, but the name is read from the original line at the
    // same index, so its case is kept for the filter test.
    X_Cls = AL4_project.C_String_functions.M_Trim(AL4_project.C_Web_mak.M_scan_name(X_S, X_I + 7));
    if (('"' + "").Equals(AL4.AL4_system.Single_symbol(X_Cls, 0)) && ('"' + "").Equals(AL4.AL4_system
     .Single_symbol(X_Cls, X_Cls.Length - 1))) {
     X_Cls = AL4.AL4_system.Substring(X_Cls, 1, X_Cls.Length - 1 - 1);
    } //if
    if (!AL4_project.C_String_functions.M_Ending(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_current_filter,
     X_Cls) && AL4_project.C_Web_mak.M_class_in(X_Cls, ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_filters)) {
     X_Cls_bad = true;
     return X_Cls_bad;
    } //if
   } //for
   return X_Cls_bad;
  } //Methods_C_Web_mak.M_class_is_bad

  /// <summary>
  /// Removes the table cell that starts at position X_X of line X_Y. It counts nested "&lt;td" and
  /// "&lt;/td&gt;" from just after the opening bracket, and the first line is searched from there
  /// while later lines are searched from their start. Everything from the opening "&lt;" through
  /// the matching closing tag's "&gt;" is cut, and whole lines in between are deleted.
  /// </summary>
  public virtual void M_remove_td_bad_class(int X_Y, int X_X) //AL4_project.Methods_C_Web_mak.M_remove_td_bad_class
  {
   int X_I = 0;
   int X_Depth = 0;
   string X_LS = "";
   int X_Y2 = 0;
   int X_X2 = 0;
   int X_I2 = 0;
   this.THIS.hard_link.Count += 2;
   try {
    X_I = X_X + 1;
    // Depth starts at 1 for the cell being removed; the search starts past its "<", so that tag is
    // not counted again.
    X_Depth = 1;
    for (int X_K = X_Y, X_J2 = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Count - 1 + 1; X_K < X_J2;
     X_K++) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     X_LS = AL4_project.C_String_functions.M_Lower(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source
      .get_str(X_K));
     for (X_I2 = X_I; X_I2 < X_LS.Length; X_I2++) {
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      if (AL4.AL4_system.CompareSubstrWithStr(X_LS, X_I2, X_I2 + 2, "<td") == 0) {
       X_Depth = X_Depth + 1;
      } //if
      else if (AL4.AL4_system.CompareSubstrWithStr(X_LS, X_I2, X_I2 + 4, "</td>") == 0) {
       X_Depth = X_Depth - 1;
      } //if
      else {
       continue;
      } //if
      if (X_Depth == 0) {
       X_Y2 = X_K;
       X_X2 = X_I2;
       break;
      } //if
     } //for
     if (X_Depth == 0) {
      break;
     } //if
     X_I = 0;
    } //for
    if (X_Y2 == 0) {
     return;
    } //if
    // The end position is moved from the "<" of the closing tag to its ">", so the whole tag is
    // removed. On the same line, "a<td class=RU>x</td>b" becomes "ab".
    if (AL4.AL4_system.CompareSubstrWithStr(X_LS, X_X2, X_X2 + 3, "</td") == 0) {
     for (X_I2 = X_X2 + 1; X_I2 < X_LS.Length; X_I2++) {
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      if (">".Equals(AL4.AL4_system.Single_symbol(X_LS, X_I2))) {
       X_X2 = X_I2;
       break;
      } //if
     } //for
    } //if
    // When the cell ends on the line where it starts, the text before it is joined with the text after it.
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_source.set_str(X_Y2, (X_Y2 == X_Y ? AL4.AL4_system
     .Substring(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y), 0, X_X - 1) : "") +
     AL4.AL4_system.Substring(
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y2), X_X2 + 1,
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y2).Length - 1));
    // When the cell spans lines, the start line keeps only the text before the cell and the end
    // line keeps only the text after it.
    if (X_Y2 != X_Y) {
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_source.set_str(X_Y, AL4.AL4_system.Substring(
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y), 0, X_X - 1));
    } //if
    // The lines in between are deleted from the bottom up so the indexes still to be deleted do
    // not shift.
    for (X_I2 = X_Y2 - 1; X_I2 > X_Y; X_I2--) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Delete(X_I2);
    } //for
   } //try
   finally {
    this.THIS.hard_link.Ref_dec_hard();
   } //try
  } //Methods_C_Web_mak.M_remove_td_bad_class

  /// <summary>
  /// Looks at each line of F_source in lowercase for the first "&lt;h" followed by 1 to 4 and hands
  /// its position to M_add_to_content, so "&lt;h2&gt;" counts while "&lt;hr&gt;" and "&lt;head&gt;"
  /// do not. At most one heading per line is taken.
  /// </summary>
  public virtual void M_create_content() //AL4_project.Methods_C_Web_mak.M_create_content
  {
   string X_S = "";
   for (int X_I2 = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Count - 1 + 1, X_J2 = 0; X_J2 <
    X_I2; X_J2++) {
    if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
     AL4.AL4_system.check_long_operation();
    } //if
    X_S = AL4_project.C_String_functions.M_Lower(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source
     .get_str(X_J2));
    for (int X_I3 = 0, X_J3 = X_S.Length - 1 + 1; X_I3 < X_J3; X_I3++) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     if (AL4.AL4_system.CompareSubstrWithStr(X_S, X_I3, X_I3 + 1, "<h") == 0 && "1234".Contains(AL4.AL4_system
      .Single_symbol(X_S, X_I3 + 2))) {
      // The break keeps the anchor inserted into this line from being scanned again.
      this.THIS.Do.M_add_to_content(X_J2, X_I3);
      break;
     } //if
    } //for
   } //for
  } //Methods_C_Web_mak.M_create_content

  /// <summary>
  /// Adds one heading to the contents. The heading text runs from the "&gt;" of the opening tag to
  /// the next "&lt;", which may be several lines later, with the lines joined by spaces. A numbered
  /// anchor is inserted before the heading, and F_cont gets a link to it inside a header paragraph
  /// (h1 to h3) or a list item (h4).
  /// </summary>
  public virtual void M_add_to_content(int X_Y, int X_X) //AL4_project.Methods_C_Web_mak.M_add_to_content
  {
   int X_I = 0;
   string X_Ch = "";
   int X_J = 0;
   string X_S = "";
   int X_Y2 = 0;
   int X_X2 = 0;
   int X_I2 = 0;
   string X_S2 = "";
   int X_P_start = 0;
   string X_Addr = "";
   bool X_Found = false;
   try {
    X_I = X_X + 1;
    // The character after "<h" is the heading level, read from the original line.
    X_Ch = AL4.AL4_system.Single_symbol(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y),
     X_X + 2);
    // The search for the next "<" starts after the heading's own "<" on the first line and at the
    // start of every later line.
    for (X_J = X_Y; X_J < ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.Count; X_J++) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     X_S = AL4_project.C_String_functions.M_Lower(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source
      .get_str(X_J));
     for (X_I2 = X_I; X_I2 < X_S.Length; X_I2++) {
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      if ("<".Equals(AL4.AL4_system.Single_symbol(X_S, X_I2))) {
       X_Y2 = X_J;
       X_X2 = X_I2;
       X_Found = true;
       break;
      } //if
     } //for
     if (X_Found) {
      break;
     } //if
     X_I = 0;
    } //for
    if (X_Y2 == 0) {
     return;
    } //if
    X_S = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y);
    for (X_I2 = X_X; X_I2 < X_S.Length + 1; X_I2++) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     if (">".Equals(AL4.AL4_system.Single_symbol(X_S, X_I2))) {
      X_P_start = X_I2 + 1;
      break;
     } //if
    } //for
    // A heading on one line takes the text between its ">" and the next "<"; otherwise the pieces
    // of every line up to the closing tag are joined with single spaces.
    if (X_Y == X_Y2) {
     X_Addr = AL4.AL4_system.Substring(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y),
      X_P_start, X_X2 - 1);
    } //if
    else {
     X_Addr = AL4.AL4_system.Substring(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y),
      X_P_start, ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y).Length - 1);
     for (X_J = X_Y + 1; X_J < X_Y2; X_J++) {
      if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
       AL4.AL4_system.check_long_operation();
      } //if
      X_Addr = X_Addr + " " + ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_J);
     } //for
     X_Addr = X_Addr + " " + AL4.AL4_system.Substring(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source
      .get_str(X_Y2), 0, X_X2 - 1);
    } //if
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_index_a =
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_index_a + 1;
    // The anchor name is the incremented F_index_a, "!", and the heading text passed through
    // M_only_letters_digits_etc, built before the text is trimmed and changed below.
    X_S2 = AL4.AL4_system.Str(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_index_a) + "!" +
     AL4_project.C_Web_mak.M_only_letters_digits_etc(X_Addr);
    X_Addr = AL4_project.C_String_functions.M_Trim(X_Addr);
    // Replacements run from the end of the text to the start, so putting six characters in place
    // of one does not move positions still to be checked.
    for (X_I2 = X_Addr.Length - 1; X_I2 > -1; X_I2--) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     if (!(" " + '\x09' + "").Contains(AL4.AL4_system.Single_symbol(X_Addr, X_I2))) {
      continue;
     } //if
     // Inner spaces and tabs become &nbsp; so a table-of-contents entry does not wrap.
     X_Addr = AL4.AL4_system.Substring(X_Addr, 0, X_I2 - 1) + "&nbsp;" +
      AL4.AL4_system.Substring(X_Addr, X_I2 + 1, X_Addr.Length - 1);
    } //for
    for (X_I2 = X_X2 + 1; X_I2 < X_S.Length; X_I2++) {
     if ((AL4.AL4_system.global_activity_counter = AL4.AL4_system.global_activity_counter - 1) < 0) {
      AL4.AL4_system.check_long_operation();
     } //if
     if (">".Equals(AL4.AL4_system.Single_symbol(X_S, X_I2))) {
      X_X2 = X_I2 + 1;
      break;
     } //if
    } //for
    // The anchor goes right before the heading's "<": "<h2>Intro</h2>" with counter 3 becomes "<a
    // name='3!Intro'></a><h2>Intro</h2>" if M_only_letters_digits_etc leaves "Intro" as it is.
    X_S = ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_source.get_str(X_Y);
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_source.set_str(X_Y, AL4.AL4_system.Substring(X_S, 0,
     X_X - 1) + "<a name='" + X_S2 + "'></a>" + AL4.AL4_system.Substring(X_S, X_X, X_S.Length - 1));
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_cont.Add("");
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_cont.Add("");
    // Levels 1 to 3 close an open h4 list and start a paragraph with class header plus the level;
    // level 4 opens a list once and adds a list item.
    switch (X_Ch) {
    case "1" :
    case "2" :
    case "3" :
     if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_ul_added) {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_cont.Add("</ul>");
     } //if
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_cont.Add("<p class=" + '"' + "header" + X_Ch + '"' +
      ">");
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_ul_added = false;
     break;
    case "4" :
     if (!((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_ul_added) {
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_ul_added = true;
      ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_cont.Add("<ul>");
     } //if
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_cont.Add("<li>");
     break;
    } //switch
    ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_cont.Add("<a href=" + '"' + (this.THIS.Do.M_if_black(
     AL4_project.C_File_path.M_Extract_file_name(((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_output))) +
     ("#") + X_S2 + ("") + '"' + ">" + X_Addr + ("</a>"));
    // The closing tag matches the element opened for the level: </li> for 4, </p> for the rest.
    if ("4".Equals(X_Ch)) {
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_cont.Add("</li>");
    } //if
    else {
     ((AL4_project.C_Web_mak) this.THIS.hard_link.Obj.write).F_cont.Add("</p>");
    } //if
   } //try
   catch (System.OutOfMemoryException X) {
    // Out of memory is logged and passed on only when nested in another counted call.
    AL4.AL4_system.Any_exception(X);
    if (AL4.AL4_system.Recursion_counter > 1) {
     throw;
    } //if
   } //try
  } //Methods_C_Web_mak.M_add_to_content

  /// <summary>
  /// When the contents name contains "_black" and the reference does not, ".htm" in the reference
  /// gets "_black" before it: "a.htm" becomes "a_black.htm". Otherwise the reference is returned
  /// unchanged.
  /// </summary>
  public virtual string M_if_black(string X_Ref) //AL4_project.Methods_C_Web_mak.M_if_black
  {
   string X_Res = "";
   X_Res = X_Ref;
   if (((AL4_project.C_Web_mak) this.THIS.hard_link.Obj).F_content.Contains("_black") && !X_Ref.Contains("_black")) {
    X_Res = AL4_project.C_String_functions.M_Replace(X_Ref, ".htm", "_black.htm");
   } //if
   return X_Res;
  } //Methods_C_Web_mak.M_if_black

  /// <summary>
  /// Clears every list owned by the object before the base cleanup; the empty try makes the finally
  /// block the whole body.
  /// </summary>
  public override void DESTRUCT() //AL4_project.Methods_C_Web_mak.M_DESTRUCT
  {
   try {
   } //try
   finally {
    this.THIS.F_filters.Clear();
    this.THIS.F_o.Clear();
    this.THIS.F_cont.Clear();
    this.THIS.F_source.Clear();
    this.THIS.F_names.Clear();
    this.THIS.F_def.Clear();
    this.THIS.F_Replace_fr.Clear();
    this.THIS.F_Replace_to.Clear();
    base.DESTRUCT();
   } //try
  } //Methods_C_Web_mak.M_DESTRUCT

 }
}
