/*
 * Runtime support routines that generated AL4 code calls as static helpers: a call-trace stack of
 * function ids and counters that is read back through Function_names, bounds-checked array reads,
 * string slicing and comparison with inclusive from/to ranges, case conversion with a small
 * per-thread cache, number and text formatting, a capped per-thread error list, test-coverage
 * bookkeeping written to a file, and console output through a replaceable delegate. Most state is
 * static and shared by every caller. The case caches, the error list and the activity counter are
 * marked ThreadStatic, so each thread sees its own copy. The trace readers depend on SP_fun and
 * Stack_functions being kept in step by the code that pushes entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace AL4
{
	/// <summary>
	/// Every member is static, so the class is used as a library of free functions and global
	/// state.
	/// </summary>
	public class AL4_system 
	{
		/// <summary>
		/// ThreadStatic gives each thread its own copy, which starts at zero on every thread.
		/// </summary>
		[ThreadStatic]
		public static long prev_stopwatch;
		public static long Test_caller;
		// for collecting execution functions
		public static int Recursion_counter = 0;
		// control recursion depth
		public static int Max_recursion_deep = 128;
		// max recursion depth
		public static long[] stack_functions = new long[4096]; // for tracing stopper if zero 
		/// <summary>
		/// Returns the trace array and recreates it at 4096 entries if it has been set to null.
		/// Entries come in pairs, a Function_names index followed by a counter, so the array holds
		/// 2048 levels.
		/// </summary>
		public static long[] Stack_functions
		{ get
		  { if (stack_functions == null) stack_functions = new long[4096]; 
		    return stack_functions;
		  }
		}
		/// <summary>
		/// Number of used Stack_functions slots. It counts whole pairs, so it stays even, and the
		/// newest pair sits at SP_fun-2 and SP_fun-1.
		/// </summary>
		public static int SP_fun = 0;
		// function names
		public static String[] Function_names = {
				"{Memory_stream}."
				,"{Web_mak}.Main"
				,"{Web_mak}.main"
				,"{Web_mak}.decode_env"
				,"{Web_mak}.skip_param"
				,"{Web_mak}.scan_param"
				,"{Web_mak}.handle_directory"
				,"{Web_mak}.handle_file"
				,"{Web_mak}.handle_filtering"
				,"{Web_mak}.add_replace_command"
				,"{Web_mak}.resymboled"
				,"{Web_mak}.same"
				,"{Web_mak}.scan_and_compare_filters"
				,"{Web_mak}.if_replace_htm"
				,"{Web_mak}.skip_filters"
				,"{Web_mak}.replace_all"
				,"{Web_mak}.in_filters"
				,"{Web_mak}.verbose_if"
				,"{Web_mak}.verbose_fi"
				,"{Web_mak}.verbose_output"
				,"{Web_mak}.insert_included_file"
				,"{Web_mak}.include_text"
				,"{Web_mak}.finish_def"
				,"{Web_mak}.scan_name"
				,"{Web_mak}.scan_pattern"
				,"{Web_mak}.spaces"
				,"{Web_mak}.htm_ext"
				,"{Web_mak}.remove_span_tags"
				,"{Web_mak}.remove_tag"
				,"{Web_mak}.remove_p_BB"
				,"{Web_mak}.is_class_BB"
				,"{Web_mak}.remove_BB"
				,"{Web_mak}.class_is_bad"
				,"{Web_mak}.class_in"
				,"{Web_mak}.remove_td_bad_class"
				,"{Web_mak}.create_content"
				,"{Web_mak}.add_to_content"
				,"{Web_mak}.if_black"
				,"{Web_mak}.only_letters_digits_etc"
				,"{Web_mak}._Destruct"
				,"?"
				,"{System_functions}.Dot_net_version"
				,"{System_functions}.Windows_version"
				,"{System_functions}.TEST"
				,"?"
				,"?"
				,"{System_functions}.Count_param"
				,"?"
				,"{System_functions}.do_get_parameter"
				,"{System_functions}.Get_command_line"
				,"{System_functions}.Get_environment_var"
				,"?"
				,"?"
				,"{System_functions}.Get_working_dir"
				,"?"
				,"?"
				,"{System_functions}.argument_0"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{System_functions}.do_get_temp_dir"
				,"{System_functions}.Get_special_dir"
				,"?"
				,"{System_functions}.execute_program"
				,"?"
				,"?"
				,"?"
				,"{System_functions}.start_process"
				,"{System_functions}.Stop_if_test"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{System_functions}.Allocate_bytes"
				,"?"
				,"?"
				,"{System_functions}.Trace_levels"
				,"{System_functions}.Trace_fun"
				,"{System_functions}.Trace_counter"
				,"?"
				,"?"
				,"?"
				,"{System_functions}.do_Copy_bytes"
				,"?"
				,"{System_functions}.do_Copy_int"
				,"?"
				,"?"
				,"{System_functions}.CONSTRUCT"
				,"{File_path}.Exists"
				,"{File_path}.do_Exists"
				,"{File_path}.Delete_file"
				,"{File_path}.delete"
				,"{File_path}.delete_dir"
				,"?"
				,"{File_path}.recycle"
				,"?"
				,"{File_path}.rename_file"
				,"{File_path}.rename_dir"
				,"?"
				,"{File_path}.Copy_file"
				,"{File_path}.do_copy_file"
				,"{File_path}.Directory_exists"
				,"{File_path}.Create_dir"
				,"{File_path}.Catalog"
				,"?"
				,"?"
				,"?"
				,"{File_path}.native_File_details"
				,"{File_path}.Change_ext"
				,"?"
				,"{File_path}.Extract_path"
				,"{File_path}.Extract_file_name"
				,"?"
				,"?"
				,"?"
				,"{File_path}.do_Set_file_time_age"
				,"?"
				,"{File_path}.do_Set_file_attr"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{String_functions}.Add_trail"
				,"{String_functions}.Trailing_slash"
				,"{String_functions}.Path_sep"
				,"?"
				,"?"
				,"{String_functions}.Remove_starting"
				,"?"
				,"?"
				,"{String_functions}.Starting"
				,"{String_functions}.Ending"
				,"{String_functions}.Find_last"
				,"{String_functions}.Find_from"
				,"?"
				,"?"
				,"{String_functions}.Like"
				,"{String_functions}.fast_like"
				,"{String_functions}.Char"
				,"{String_functions}.Ord"
				,"{String_functions}.Upper"
				,"{String_functions}.Lower"
				,"?"
				,"?"
				,"{String_functions}.Trim"
				,"{String_functions}.TrimR"
				,"{String_functions}.TrimL"
				,"?"
				,"?"
				,"{String_functions}.Split"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{String_functions}.Replace"
				,"{String_functions}.Replace_no_case"
				,"{String_functions}.Replace_all"
				,"{String_functions}.Replace_all_no_case"
				,"{String_functions}.Repeat"
				,"{String_functions}.do_repeat_string"
				,"?"
				,"?"
				,"?"
				,"{String_functions}.Inner_encoding"
				,"?"
				,"{String_functions}.Bytes_to_ascii"
				,"{String_functions}.Bytes_to_utf8"
				,"{String_functions}.Bytes_to_utf7"
				,"{String_functions}.Bytes_to_utf16"
				,"{String_functions}.Bytes_to_utf16_big"
				,"{String_functions}.Bytes_to_utf32"
				,"{String_functions}.Bytes_to_utf32_big"
				,"?"
				,"{String_functions}.Bytes_from_ascii"
				,"{String_functions}.Bytes_from_utf8"
				,"{String_functions}.Bytes_from_utf7"
				,"{String_functions}.Bytes_from_utf16"
				,"{String_functions}.Bytes_from_utf16_big_endian"
				,"{String_functions}.Bytes_from_utf32"
				,"{String_functions}.Bytes_from_utf32_big_endian"
				,"?"
				,"?"
				,"{String_functions}.do_Oem_to_string"
				,"{Text_file}.Load"
				,"?"
				,"?"
				,"{Text_file}.do_Load"
				,"{Text_file}.Save"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{Text_file}.do_Save"
				,"{Stream}.Size"
				,"{Stream}.Position"
				,"{Stream}.Set_pos"
				,"{Stream}.Ended"
				,"{Stream}.ended_wo_line_buf"
				,"{Stream}.Close"
				,"{Stream}.Closed"
				,"{Stream}.Load_bytes"
				,"{Stream}.Read_bytes"
				,"{Stream}.Read_byte"
				,"?"
				,"?"
				,"{Stream}.Save_bytes"
				,"{Stream}.Write_byte"
				,"?"
				,"{Stream}.Copy_part_of_stream"
				,"{Stream}.Set_encoding"
				,"{Stream}.Detect_encoding"
				,"{Stream}.auto_detect_encoding"
				,"?"
				,"{Stream}.get_string"
				,"{Stream}.append_buffer_utf8"
				,"?"
				,"{Stream}.Get_line"
				,"{Stream}.do_get_line"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{File_stream}.Read_file_stream"
				,"?"
				,"{File_stream}.file_stream_open"
				,"{File_stream}._Destruct"
				,"{File_stream}.destroy_file_stream"
				,"{File_stream}.Size"
				,"{File_stream}.get_Size"
				,"{File_stream}.Position"
				,"{File_stream}.get_Position"
				,"{File_stream}.Set_pos"
				,"{File_stream}.do_Set_pos"
				,"{File_stream}.Ended"
				,"{File_stream}.Close"
				,"{File_stream}.do_Close"
				,"{File_stream}.Closed"
				,"{File_stream}.Load_bytes"
				,"{File_stream}.minimum_index"
				,"{File_stream}.Read_bytes"
				,"{File_stream}.do_Read_bytes"
				,"{File_stream}.Save_bytes"
				,"{File_stream}.do_Write_bytes"
				,"?"
				,"{Date_time}.get_Date"
				,"?"
				,"{Date_time}.get_Now"
				,"?"
				,"{Date_time}.get_UTC"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{Date_time}.get_Year"
				,"?"
				,"{Date_time}.get_Month"
				,"?"
				,"{Date_time}.get_Day"
				,"?"
				,"{Date_time}.get_Week"
				,"?"
				,"{Date_time}.get_Hour"
				,"?"
				,"{Date_time}.get_Minute"
				,"?"
				,"{Date_time}.get_Second"
				,"?"
				,"{Date_time}.get_Msec"
				,"?"
				,"{Date_time}.get_Day_of_year"
				,"?"
				,"{Date_time}.get_Days_in_month"
				,"?"
				,"?"
				,"{Date_time}.get_as_str"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{NATIVE_String_functions}.Get_inner_encoding"
				,"?"
				,"{NATIVE_String_functions}.Get_bytes_from_default"
				,"{NATIVE_String_functions}.Trim_string"
				,"{NATIVE_String_functions}.Trim_left_string"
				,"{NATIVE_String_functions}.Trim_right_string"
				,"{NATIVE_String_functions}.Split_string_native"
				,"{NATIVE_String_functions}.CONSTRUCT"
				,"?"
				,"?"
				,"{Mathematics}.Power"
				,"?"
				,"{Mathematics}.Is_NAN"
				,"{Mathematics}.Is_INF"
				,"{Mathematics}.Abs"
				,"{Mathematics}.Abs"
				,"{Mathematics}.Abs"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{Mathematics}.Almost_eq"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"?"
				,"{NATIVE_File_stream}.CONSTRUCT"
				,"{Memory_stream}.Size"
				,"{Memory_stream}.Position"
				,"{Memory_stream}.Set_pos"
				,"?"
				,"?"
				,"?"
				,"{Memory_stream}.Close"
				,"?"
				,"{Memory_stream}.Closed"
				,"{Memory_stream}.Load_bytes"
				,"{Memory_stream}.Read_bytes"
				,"{Memory_stream}.Read_byte"
				,"{Memory_stream}.Save_bytes"
				,"{Memory_stream}.Write_byte"
				,"{Memory_stream}.Copy_part_of_stream"
				,"?"
				,"{Memory_stream}.Get_line"
				,"{Memory_stream}._Destruct"
				,"{NATIVE_Date_time}.CONSTRUCT"
				,"{NATIVE_Mathematics}.CONSTRUCT"
				,"{NATIVE_Console}.CONSTRUCT"
			};
		// command line parameters to the program as list 
		public static List<string> System_parameters = new List<string>();
		
		
		// alloc console
		[DllImport("kernel32.dll", EntryPoint = "AllocConsole")]
		private static extern bool AllocConsole();

		/// <summary>
		/// On equal values imin and imax both return b, which makes no difference for ints.
		/// </summary>
		public static int imin(int a,int b)
		{	if (a < b) return a;
			return b; }
		public static int imax(int a,int b)
		{	if (a > b) return a;
			return b; }
		
		// Array functions with boundary checking
		public static bool Array_item_bool (bool[] A,int Size,int Index)
		{ if (Index < 0 || Index >= Size) return new bool();
		  // Size is the caller's logical length, and an Index outside 0..Size-1 gives the default
		  // false. Size must not exceed A.Length, because an index below Size is read directly.
		  return A[Index];
		} // Array_item_bool
		
		/// <summary>
		/// An index outside 0..Size-1 yields 0.
		/// </summary>
		public static byte Array_item_byte (byte[] A,int Size,int Index)
		{ if (Index < 0 || Index >= Size) return new byte();
		  return A[Index];
		} // Array_item_byte
		
		/// <summary>
		/// An index outside 0..Size-1 yields 0.
		/// </summary>
		public static int Array_item_int (int[] A,int Size,int Index)
		{ if (Index < 0 || Index >= Size) return new int();
		  return A[Index];
		} // Array_item_int
		
		/// <summary>
		/// An index outside 0..Size-1 yields 0.0.
		/// </summary>
		public static double Array_item_double (double[] A,int Size,int Index)
		{ if (Index < 0 || Index >= Size) return new double();
		  return A[Index];
		} // Array_item_double
		
		/// <summary>
		/// An index outside 0..Size-1 yields an empty string, not null.
		/// </summary>
		public static string Array_item_string (string[] A,int Size,int Index)
		{ if (Index < 0 || Index >= Size) return new string('\0',0);
		  return A[Index];
		} // Array_item_string
		


		// returns levels count in [0..]. Level 0 is the caller of the current function.
		public static int Get_trace_levels () 
		{ // two elements in array
			// Each level uses two slots, so SP_fun 6 gives 3 levels.
			return SP_fun / 2; 
		}
		
		// Level is in range [0 .. Number of levels - 1]. 0 is the caller of the current function.
		public static String Get_trace_fun (int level)
		{ if (level >= 0 && level < SP_fun / 2)
			return Function_names[(int)Stack_functions[SP_fun - 2 - level * 2]];
			else return "";
		}
		/// <summary>
		/// Level 0 is the newest pair. With SP_fun 6, Get_trace_fun(1) reads slot 2 as the name
		/// index and Get_trace_counter(1) reads slot 3. Levels out of range give "" and 0.
		/// </summary>
		public static long Get_trace_counter (int level)
		{ if (level >= 0 && level < SP_fun / 2)
			return Stack_functions[SP_fun - 1 - level * 2];
			else return 0;
		}
		// support for counter, which can controls run lenght 
		public static long inc_cnt(ref long counter, ref long stamp)
		{
			// Returns the counter after incrementing it. stamp is not read or written here.
			counter += 1 ;
			return counter;
		}
		
		// strings functions
		
		// This function was introduced to avoid error 47].
		public static string Single_symbol (string S,int Pos)
		{ if (Pos >= 0 && S.Length > Pos) return String.Concat(S[Pos]); 
		              else return String.Concat('\0');
		}
		
		/// <summary>
		/// Relies on the inclusive Substring below. For "abcd" with Pos 2 and "X", it joins
		/// Substring(0,1)="ab", "X" and Substring(3,3)="d" to give "abXd". When Pos is 0 the left
		/// part is Substring(0,-1), which is "". A Pos outside the string returns S unchanged.
		/// </summary>
		public static string Change_single_symbol (string S, int Pos, string New_ch)
		{ if (Pos >= 0 && S.Length > Pos) S = Substring (S, 0, Pos - 1) + New_ch + Substring (S, Pos + 1, S.Length - 1);
		  return S;
		}
		// new from to semantic
		public static string Substring (string S,int from,int to)
		{ if (from < 0) from = 0 ;
		  // `to` is inclusive and clamped to the last index, and a negative `from` is clamped to
		  // 0. For example, "hello" with 1 and 3 gives "ell", and with 1 and 99 gives "ello".
		  if (S.Length <= to) to = S.Length - 1 ;
		  // An empty or reversed range, or a `from` past the end, gives "" instead of letting
		  // String.Substring throw.
		  if (to - from + 1 <= 0 || S.Length <= from) return "";
		  return S.Substring(from, to - from + 1) ;
		} // Substring
		
		
		// not optimized version
		public static int CompareSubstrings (string S1,string S2, int from1, int to1, int from2, int to2)
		{   int result = 0;
		    // Compares the inclusive ranges S1[from1..to1] and S2[from2..to2] one UTF-16 code unit
		    // at a time. It returns the first difference as a code subtraction, so "abc" against
		    // "abd" over 0..2 gives 'c'-'d' = -1.
		    int s1  ; 
		    int s2  ; 
		  if (from1 < 0) from1 = 0 ;
		  if (from2 < 0) from2 = 0 ;
		    int i1 = from1; 
		    int i2 = from2; 
		  // Upper bounds are clamped to the string ends, so an oversized `to` means "to the end".
		  s1 = to1;  if (to1 >= S1.Length ) s1 = S1.Length - 1;
		  s2 = to2; if (to2 >= S2.Length ) s2 = S2.Length - 1;
		  while (i1 <= s1) 
		  { if (i2 > s2) return 1 ; // S2 < S1
			result =(int)S1[i1]-(int)S2[i2];
		     if (result != 0) return result;
		     i1++ ;
		     i2++ ;
		  } // while
		  // When S1's range ends first and S2 still has characters, the result is -1. Equal ranges
		  // of equal length give 0.
		  if (i2 <= s2) result = -1 ;
		  else result = 0;
		  return result ;
		}//CompareSubstrings
		
		/// <summary>
		/// Same ordering rules as CompareSubstrings, but the second operand is the whole of S2,
		/// starting at index 0.
		/// </summary>
		public static int CompareSubstrWithStr (string S1, int from1, int to1, string S2)
		{   int result = 0;
		    int s1  ; 
		  s1 = to1;  if (to1 >= S1.Length ) s1 = S1.Length - 1;
		  if (from1 < 0) from1 = 0 ;
		    int i1 = from1; 
		    int i2 = 0; 
		  while (i1 <= s1) 
		  { if (i2 >= S2.Length ) return 1 ;
			result =(int)S1[i1]-(int)S2[i2];
		     if (result != 0) return result;
		     i1++ ;
		     i2++ ;
		  } // while
		  if (i2 < S2.Length) result = -1 ;
		  else result =  0 ;
		  return result ;

		} // CompareSubstrWithStr

		// simple like algorithm
		public static bool like_str(string S1, string S2)
		{ bool result;
		  // The case folding follows whichever of ToUpper1 or ToLower1 ran last on this thread,
		  // because both set last_uppered_lowered.
		  string s1,s2;
		  if(last_uppered_lowered == 0 ) { s1 = ToUpper1(S1) ; s2 = ToUpper1(S2) ; }
		                              else { s1 = ToLower1(S1) ; s2 = ToLower1(S2) ; }
		  // Strings that are equal after folding match at once, even when they contain wildcard
		  // characters.
		  result = s1 == s2 ;
		  if(result) return true;
		  // Only a pattern that contains '%' or '?' is handed to the wildcard matcher. Any other
		  // pattern that is unequal fails here.
		  if ( !s2.Contains('%') && !s2.Contains('?') ) return false ;
		  result = AL4_project.C_String_functions.M_Like(s1,s2) ;
		  return result;
		}
		
		/// <summary>
		/// Two-slot cache of recent conversions for each thread. A hit needs the very same string
		/// instance (a reference comparison), not just equal text. ThreadStatic initializers run
		/// only for the first thread, but the values given are the defaults anyway.
		/// </summary>
		[ThreadStatic]
		public static string last1_uppered = null;
		[ThreadStatic]
		public static string last2_uppered = null;
		[ThreadStatic]
		private static int next_uppered = 0;
		
		[ThreadStatic]
		public static string last1_lowered = null;
		[ThreadStatic]
		public static string last2_lowered = null;
		[ThreadStatic]
		private static int next_lowered = 0;
		
		[ThreadStatic]
		private static int last_uppered_lowered = 0;
		
		/// <summary>
		/// Cache lookup for upper-casing. A hit on slot 1 sets next_uppered to 0, so the next miss
		/// flips it to 1 and overwrites slot 2, and the reverse for a hit on slot 2. This keeps the
		/// slot just used. The first miss after start goes to slot 2.
		/// </summary>
		public static string ToUpper1(string s)
		{
		  // Records that upper case was the last folding used, which like_str reads.
		  last_uppered_lowered = 0;
		  if ((object)s == (object)last1_uppered) { next_uppered = 0; return uppered1; }
		  if ((object)s == (object)last2_uppered) { next_uppered = 1; return uppered2; }
		  // new string?
		  next_uppered = 1 - next_uppered;
		  // ToUpper uses the current culture.
		  if(next_uppered == 0) { last1_uppered = s; uppered1 = s.ToUpper() ; return uppered1; }
		    else { last2_uppered = s; uppered2 = s.ToUpper(); return uppered2 ; }
		}//ToUpper1
		/// <summary>
		/// uppered1 and uppered2 hold the results paired with last1_uppered and last2_uppered.
		/// </summary>
		[ThreadStatic]
		public static string uppered1;
		[ThreadStatic]
		public static string uppered2;

		/// <summary>
		/// Mirror of ToUpper1 that uses its own slots and sets last_uppered_lowered to 1.
		/// </summary>
		public static string ToLower1(string s) 
		{
		  last_uppered_lowered = 1;
		  if ((object)s == (object)last1_lowered) { next_lowered = 0; return lowered1; }
		  if ((object)s == (object)last2_lowered) { next_lowered = 1; return lowered2; }
		  // new string?
		  next_lowered = 1 - next_lowered;
		  if(next_lowered == 0) { last1_lowered = s; lowered1 = s.ToLower() ; return lowered1; }
		    else { last2_lowered = s; lowered2 = s.ToLower(); return lowered2 ; }
		}//ToLower1
		[ThreadStatic]
		public static string lowered1;
		[ThreadStatic]
		public static string lowered2;

		// replacement for Contains, because enumerated types work well
		public static bool ArrayContains(byte[] A, byte Value) { int i;
		     // Linear scan that returns on the first match.
		     for(i = 0; i < A.Length;i++) { if (A[i] == Value) return true; }
		     return false;
		}
		public static bool ArrayContains(int[] A, int Value) { int i;
		     for(i = 0; i < A.Length;i++) { if (A[i] == Value) return true; }
		     return false;
		}
		
		/// <summary>
		/// The byte is widened to int before the scan, so 200 matches an int element 200.
		/// </summary>
		public static bool ArrayContains(int[] A, byte bValue) { int i; int Value = bValue;
		     for(i = 0; i < A.Length;i++) { if (A[i] == Value) return true; }
		     return false;
		}
		/// <summary>
		/// String == compares by value, and a null Value matches a null element.
		/// </summary>
		public static bool ArrayContains(string[] A, string Value) { int i;
		     for(i = 0; i < A.Length;i++) { if (A[i] == Value) return true; }
		     return false;
		}
		
		// string replacing
		public static string Replace_symbol(string S, int i, string r)
		{ if (i < 0 || i >= S.Length) return S;
		     // r may be of any length. For example, "abc" with i 1 and "XY" gives "aXYc". An index
		     // outside the string returns S unchanged.
		     return S.Substring(0, i) + r + S.Substring(i + 1);
		}
		
		public static string Str(int x)
		{
			// Uses the current culture's formatting.
			return x.ToString();
		}
		
		// decimal point is always point
		public static string Str(double x)
		{
			// Formats with the current culture, then turns a comma decimal separator into a point.
			string r = x.ToString().Replace(',', '.');
			// A first character that is not a digit, sign or point means a culture-specific name,
			// which is replaced by "-INF", "+INF" or "NAN_constant". Any other such text falls
			// through unchanged.
			if (!"-+0123456789.".Contains(r[0])) // is name of NAN/INF
			{
				if (Double.IsNegativeInfinity(x)) return "-INF";
				if (Double.IsPositiveInfinity(x)) return "+INF";
				if (Double.IsNaN(x)) return "NAN_constant";
			}
			r = r.Replace('e', 'E');
								 
			// Scans right to left for '-', '+' or 'E' and strips the zeros that follow it, so a
			// text such as "1E-05" becomes "1E-5". The exponent sign is reached before the 'E',
			// and 'E' followed by a sign is left alone.
			for (int i = r.Length - 2; i > 0; i--)
				if (r[i] == '-' || r[i] == '+' || r[i] == 'E')
					while (true)  // remove leading zeros in exponent
					{ if (r[i+1] != '0' || i >= r.Length - 1) break;
						r = r.Substring(0, i + 1) + r.Substring(i + 2) ;
					} // while true
			return r;
		}
		
		public static string Str(bool x)
		{
			// Always upper-case words, whatever the culture.
			return x ? "TRUE" : "FALSE";
		}
		
		public static String Null_to_EOF(String may_be_null)
		{ if (may_be_null == null) return String.Concat((char)26);
		  return may_be_null; 
		}

		
		/// <summary>
		/// Reads an optional sign, then digits, skipping '_' as a separator. It stops at the first
		/// other character, so "-1_000x" gives -1000, and " 12" gives 0 because the space stops it
		/// at once. An empty string gives 0.
		/// </summary>
		public static int Int(string s)
		{
			int i = 0;
			bool neg = false;
			if (s == "") return i;
			int j = 0;
			if (s[j]=='-') 
			{ j++;
			  neg=true;
			}
			else
				if (s[j]=='+') j++;
			for (int k = j;k < s.Length;k++)
				if (s[k] != '_') {
					if (s[k] < '0' || s[k] > '9') 
					     break;
					i = i * 10 + s[k] - '0';
				   } // if
			if (neg) 
			  return -i;
			else return i;
		}
		
		// safety conversions
		public static int RealAsInt (double X) { return (int)X; }
		/// <summary>
		/// The cast in RealAsInt drops the fraction toward zero, so -2.7 gives -2. EnumAsInt
		/// returns its argument as it is.
		/// </summary>
		public static int EnumAsInt (int X) { return X; }
		
		// convert for printing 16 bit binary value as hex (4 hex digits) into string
		private static string hex16(int value16)
		{  string result = "";
		   int i,j;
		     for (i = 0; i < 4; i++) { 
		        // Each pass takes bits 12..15 of the shifting value and then moves the next nibble
		        // up. Four passes print the low 16 bits most significant first, so 0xE9 gives
		        // "00E9".
		        j = value16 >> 12 & 15 ; // to avoid 47 Arithmetic operation producing out of range value
		        value16 <<= 4;
		        if (j < 10) { result += (char)('0' + j); } else
		        { result += (char)('A' + j - 10); }
		     } // for
		  return result ;
		}
		
		// convert byte string to hex representation
		public static string StrHex16(string s)
		{
			// Each UTF-16 character becomes four upper-case hex digits, so "A" gives "0041" and
			// the result is four times the input length.
			string r = "";
			for (int i = 0; i < s.Length; i++) 
				r += hex16(s[i]);
			return r;
		} // StrHex16
		
		public static int ShiftLeft(int i,int n) { return i << n;  }
		/// <summary>
		/// The uint cast makes this a logical shift that fills with zeros, so -1 shifted right by
		/// 28 gives 15. In both shifts C# uses only the low five bits of n.
		/// </summary>
		public static int ShiftRight(int i,int n) { return (int)(((uint)i) >> n);  }
		public static int RotateLeft(int i, int m)
		{ uint m1 = (uint)( 0xFFFFFFFF << (m - 1) << 1); // mask with 1 on high bit positions
		  // Rotates only the low m bits left by one and keeps the higher bits. With m=4 and
		  // 0b1001, it keeps 0, the field shifted left gives 0b0010, and bit 3 wrapping to bit 0
		  // gives 1, so the result is 0b0011.
		  uint result = m1 & (uint)i | ((uint)i << 1) & ~m1 | ((uint)i & ~m1)  >> m-1;
		  return (int)result;
		}//RotateLeft
		
		public static int RotateRight(int i, int m)
		{ uint m1 = (uint)( 0xFFFFFFFF << (m - 1) << 1); // mask with 1 on high bit positions
		  // Rotates the low m bits right by one, with bit 0 moving to bit m-1. With m=4 and
		  // 0b1001, the result is 0b1000 | 0b0100 = 0b1100.
		  uint result = m1 & (uint)i | ((uint)i << m-1) & ~m1 | ((uint)i & ~m1) >> 1 ;
		  return (int)result;
		}//RotateRight
		
		// returns position of pattern in S String
		public static int Find_str (string S, string Pattern)
		{ int Result ;
		  // String.IndexOf(string) compares with the current culture. It returns -1 when Pattern
		  // is absent and 0 for an empty Pattern.
		  Result = S.IndexOf(Pattern);
		  return Result;
		} // Find_str
		
		/// <summary>
		/// True for the single NONE object, and also for any Ref_obj whose target has been erased,
		/// because Erase points Obj at the NONE object.
		/// </summary>
		public static bool Is_none(Ref_obj obj)
		{ return obj.Obj.Is_NONE_object;
		}
		
		// special cast
		public static double Safe_div(double X, double Y)
		{ if (Y == 0) return X > 0 ? Double.PositiveInfinity : Double.NegativeInfinity ;
		  // Division by zero is settled above without dividing. A positive X gives +infinity, and
		  // zero, negative or NaN X give -infinity.
		  try { return X / Y; } catch(Exception e) { Any_exception(e); }
		  return Double.NaN ;
		} // Safe_div
		
		/// <summary>
		/// A zero divisor gives int.MaxValue for a positive X and int.MinValue otherwise, including
		/// X = 0.
		/// </summary>
		public static int Safe_div_int(int X, int Y)
		{ if (Y == 0) return X > 0 ? int.MaxValue : Int32.MinValue;
		  return X / Y;
		} // Safe_div
	
			
		
		// rest with sign of 'a'
		public static int Safe_rest(int X, int Y)
		{ if (Y == 0) return X ;
		  // A zero divisor returns X itself. Otherwise the remainder has X's sign, so -7 and 3
		  // give -1.
		  return X % Y; }
		
		// Stop_execution support
		public static void STOP(string message)
		{ throw new Stop(message); }
		
		/// <summary>
		/// Error texts for each thread, in the form "TypeName: message", created on the first
		/// error.
		/// </summary>
		[ThreadStatic]
		public static List<string> Errors = null;
		
		public static void Any_exception(Exception E)
		{
			if (Errors == null)
				Errors = new List<string>();
			// Keeps at most ten entries. Once full, it drops index 5 and blanks the entry that
			// moves into it, so the first five stay, "" marks the gap, and the newest entry goes
			// on the end.
			if (Errors.Count >= 10) { Errors.RemoveAt(5);Errors[5]=""; }
			Errors.Add(E.GetType().Name + ": " + E.Message);
		}
		/// <summary>
		/// Setting the list to null also makes Errors_count return 0 until the next error.
		/// </summary>
		public static void Reset_errors()
		{ Errors = null; }
		public static int Errors_count()
		{ if (Errors == null) return 0;
		  return Errors.Count; }
		/// <summary>
		/// An index out of range gives "" instead of throwing.
		/// </summary>
		public static string Errors_info(int index)
		{
			if (Errors == null || index < 0 || index >= Errors.Count) return "";
			return Errors[index];
		}
				
		// In this implementation, the class does not require None_y param for
	  // dynamic class check.
		public static Ref_obj As_obj(Ref_obj X, Ref_obj None_y)
		{ for(AL4_object y = X.Obj; y != null; y = y.NONE_base_obj()) 
		    if (y.NONE_obj_instance().Obj == None_y.Obj) return X;
		  // Walks the object's class chain through NONE_base_obj, which is null at the root, and
		  // accepts X if any level's NONE instance is None_y's object. Otherwise the caller gets
		  // None_y as the NONE object of the target type.
		  return None_y;
		}
		
		/// <summary>
		/// Same value as Startup_path.
		/// </summary>
		public static string Start_dir()
		{ return Startup_path();
		}
		
		// More comfortable, because app move removes old catalogue search for file
		public static string Startup_path ()
		{
			// The program path is taken from the raw command line rather than the working folder.
			String S = Environment.CommandLine ;
			// A quoted first token runs up to the closing quote, so a path with spaces stays
			// whole.
			if (S[0] == '"') { // cut quote
				S = S.Substring(1);
				int q = S.IndexOf('"');
			   S = S.Substring(0, q);
			} else
			{   int q = S.IndexOf(' ');
				// An unquoted token ends at the first space. With no space, the whole line is the
				// path.
				if (q > 0)
					S = S.Substring(0, q);
			}
			S = System.IO.Path.GetDirectoryName(S);
			// A result that is not empty always ends in a backslash, so callers can append a file name
			// directly; a bare program name gives "" (the current folder).
			if (S.Length > 0 && S[S.Length - 1] != '\\')
				S = S + '\\';
			return S;
		} // Startup_path
		


		// test function support
		// supporing counting lines executed
		public static void Clear_test_data (long[] test_lines,long[] init_test_lines)
		{ // works as direct commands
		  // Resets each coverage counter from the initial table, but leaves negative entries as
		  // they are, since those mark ranges removed by Remove_test_data. It stops where
		  // init_test_lines ends.
		  int i;
		  for (i = 0;i < test_lines.Length;i++)
		     if (test_lines[i] >= 0 )
				 { if (i >= init_test_lines.Length) break;
				   test_lines[i] = init_test_lines[i];
				 } // if
		} // Clear_test_data
		
		public static void Remove_test_data (long[] test_lines,int from,int to)
		{ // works as direct commands
		  int i;
		   // Marks the half-open range [from, to) with -from, so from 5 and to 8 sets slots 5, 6
		   // and 7 to -5. Indexes past the array end are ignored.
		   for (i = from;i < to;i++)
			{ 
				if (i >= test_lines.Length) break;
				test_lines[i] = -from;
			}
		} // Remove_test_data
		// some detail based on old slash version
		public static void Output_test_data (long[] test_lines, List<int> test_assert, List<string> test_assert_failed_text, string Class_test_file, string Class_path_source)
		{ string file; string S="" ; int i ;
		// The file at Class_test_file is created or overwritten.
		file = Class_test_file;
		System.IO.StreamWriter wtr = new System.IO.StreamWriter(file);
		try {
		wtr.WriteLine("source: " + Class_path_source);
		// Counters are written separated by spaces, and a line is flushed once it reaches 75
		// characters. Any remainder is written after the loop.
		for(i = 0 ; i < test_lines.Length ; i++)
		{ S = S + test_lines[i].ToString() + " "; 
		  if (S.Length >= 75) { wtr.WriteLine(S);  S = "";}
		} // for
		if (S != "") wtr.WriteLine(S);
		if (test_assert != null)
		{ wtr.WriteLine("* assertions failed in lines:") ;
		  // test_assert_failed_text must run in parallel with test_assert, as Assertion_failed
		  // builds it, and a blank text prints only the line number.
		  for (i = 0; i < test_assert.Count ; i++ )
		     { wtr.Write(test_assert[i].ToString() );
		       if (test_assert_failed_text[i] != "" ) wtr.Write(" " + test_assert_failed_text[i]);
		       wtr.WriteLine("") ;
		     }
		} // if
		} // try
		finally { wtr.Close(); }
		} // Output_test_data
		
		
		/// <summary>
		/// Creates both lists together the first time, so they stay the same length. The caller
		/// must pass both as null or both as non-null.
		/// </summary>
		public static void Assertion_failed (int line, ref List<int> test_assert, ref List<string> test_assert_failed_text, string text_if_failed)
		{ if (test_assert == null )
		    { test_assert = new List<int>();
		      test_assert_failed_text = new List<string>();
		    }
		  test_assert.Add(line) ;
		  test_assert_failed_text.Add(text_if_failed) ;
		} // Assertion_failed
		
		// redirected output for AL4 console subsystem apps, which is invisible
		public delegate void RedirectWrite(string S);
		/// <summary>
		/// Replace this delegate to capture output. By default it goes to Console.Write.
		/// </summary>
		public static RedirectWrite Redirect_write = Write_direct;
		
		
		/// <summary>
		/// Empty body: calling it has no effect.
		/// </summary>
		public static void Profiler_save_reset()
		{ }
		
		// default write to console, normally not visible in .NET GUI apps
		public static void Write_direct(string S)
		{
			// In a program with no console this output is not visible unless Write first opens
			// one.
			Console.Write(S);
		}
		// optional visible window with cleared background
		public static bool Need_console = false;
		/// <summary>
		/// The first Write after Need_console is set opens a console window through the kernel32
		/// AllocConsole call, which is Windows only, and clears the flag so this happens once.
		/// </summary>
		public static void Write(string S)
		{  if (Need_console) { Need_console = false; AllocConsole(); } // start console if needed
		   Redirect_write(S);
		}
		
		/// <summary>
		/// Appends a single '\n' rather than Environment.NewLine.
		/// </summary>
		public static void WriteLine(string S)
		{  Write(S + '\n'); }
		
		/// <summary>
		/// Writes one line per list entry, replacing any existing file. Failures are recorded with
		/// Any_exception instead of being thrown to the caller.
		/// </summary>
		public static void Save_strings(List<string> L, string Path)
		{ try
		{ using System.IO.StreamWriter st = new System.IO.StreamWriter(Path);
		  for (int i = 0; i < L.Count() ; i++ )
		    { st.WriteLine(L[i]);
		    }
		  // If a write throws, st is still closed; the exception is recorded in Errors.
		  st.Close();
		  } catch (Exception e) { Any_exception(e); }
		} // Save_strings
		
		/// <summary>
		/// Always false in this build.
		/// </summary>
		static public bool Is_TEST_stage()
		{ return false; }
		// icon
		public static byte[] App_icon = {  };
		
		/// <summary>
		/// Handlers run by check_long_operation.
		/// </summary>
		public static List<AL4_handler> long_operation_handlers = new List<AL4_handler>();
		public static void check_long_operation()
		{ global_activity_counter = 0xffff;
		  // Handlers run from the newest to the oldest. A handler that removes its own entry
		  // during the call does not cause another handler to be skipped.
		  for(int i = long_operation_handlers.Count - 1; i >= 0 ; i-- )
		    long_operation_handlers[i].Handler();
		}
		
		/// <summary>
		/// ThreadStatic, so each thread counts on its own and starts at zero.
		/// </summary>
		[ThreadStatic]
		public static int global_activity_counter; // counter for run limitation, but without limitation now
		
	} // class AL4_system
} // namespace
