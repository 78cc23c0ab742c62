using System;
using System.Collections.Generic;

namespace AL4
{
	// Kernel classes are here
	
  public class AL4_object
  { public static AL4_object NoneObj_AL4_object;
    /// <summary>
    /// Created by init_class_AL4_object, and used as the write target of the NONE object.
    /// </summary>
    public static AL4_object DummyObj_AL4_object;
    private static int total_obj_counter = 0; // optional debug exception generation for memory problems
    /// <summary>
    /// A running allocation number starting at 1, shared by all objects.
    /// </summary>
    public int TOTAL_obj_index ; // memory problem detect (index of allocated object)
    // pointers needed for reference counting
    public bool Is_NONE_object ; // true only for single NONE object
    /// <summary>
    /// A hard_link count goes up by 2 for each hard reference. Bit 0 is set when the object is
    /// owned by a parent. Ref_dec_hard erases the object when the count reaches exactly 0, which an
    /// owned, odd count never does.
    /// </summary>
    private Ref_obj h_link;
    public Ref_obj weak_link;  // inverse extension link for control structure
	public AL4_object write;   // optimization for current method call (it is last Write reference)
	protected static Ref_obj None_obj;
	protected static Ref_obj dummy_obj;
    public List<Ref_obj> children; // table of pointers, that must be destroyed automatically
           public Methods_AL4_object DO ;
    /// <summary>
    /// Each object gets its own method table. The NONE and dummy objects have theirs replaced by a
    /// no-op Noneclass_AL4_object.
    /// </summary>
    public AL4_object()
    { DO = new Methods_AL4_object(this);
      TOTAL_obj_index = ++total_obj_counter; 
    }//constructor
    // variables with reference count level
    public Ref_obj hard_link
    { set { h_link = value;
          }
      get { return h_link;}
    }
    public virtual Ref_obj NONE_obj_instance() 
    {
      return None_obj;
    } // NONE_obj_instance
    public static Ref_obj Dummy_obj { get { return dummy_obj; } }
	
    // cast with all parents 
    public virtual AL4_object NONE_base_obj() { return null; } 
    
    //hard pointers to Dest object table
    public static void Object_assign_hard(ref Ref_obj Dest, AL4_object Src) 
    { if (Dest == null) return; // safety test
      // Src is incremented before Dest is decremented, so assigning an object to itself cannot
      // erase it on the way.
      Src.hard_link.Count = Src.hard_link.Count + 2 ;
      Dest.Ref_dec_hard();
      Dest = Src.hard_link;
    }//Object_assign_hard

    // weak_link extension of control structure
    // A pointer B weak_link is owenr
    public static void Object_assign_weak(ref Ref_obj Dest, AL4_object Src) 
    { if (Dest == null) return; // safety test
      // eventual decrement remembered in the assigned source object table on source level
      Src.weak_link.Count = Src.weak_link.Count + 2 ;
      Dest.Ref_dec_weak() ;
      Dest = Src.weak_link;
    }//Object_assign_weak

    /// <summary>
    /// Takes over a reference that the caller already counted, so Src is not incremented. Dest's
    /// old target is still released.
    /// </summary>
    public static void Object_assign_hard_noincref(ref Ref_obj Dest, AL4_object Src) 
    { if (Dest == null) return; // safety test
      Dest.Ref_dec_hard();
      Dest = Src.hard_link;
    }//Object_assign_hard

    // weak_link extension of control structure
    // A pointer B weak_link is owenr
    public static void Object_assign_weak_noincref(ref Ref_obj Dest, AL4_object Src) 
    { if (Dest == null) return; // safety test
      // eventual decrement remembered in the assigned source object table on source level
      Dest.Ref_dec_weak() ;
       Dest = Src.weak_link;
    }//Object_assign_weak
    
    public AL4_object Write { set { write = value; } get { return write; } }
    
    // optimization - simulates access to queue (simple version)
		public static Ref_obj New() { return null ; }

		
		// compound obj, which should be destroyed at once with the owner object - implementid 
    public static Ref_obj New_owned(Ref_obj owner) {  return null; }

    // link object to life control owner - may be called more times - correct table
    // object should be controlled with its owner object - like a subobject in C
    public Ref_obj Owned_by(Ref_obj owner) 
    { if (owner.Obj.Is_NONE_object) return hard_link;
      // do not allow None.Obj to allocated subobjects
      if(owner.Obj.children == null) owner.Obj.children = new List<Ref_obj>();
      owner.Obj.children.Add(hard_link);
      // Setting bit 0 makes the count odd, so the object is never erased by reaching zero hard
      // references. It is destroyed only when its owner's Erase walks the children list. Calling
      // this twice adds the object to the list twice.
      hard_link.Count = hard_link.Count | 0x1 ;
      return hard_link;
    }//Owned_by
    
    public static void init_class_AL4_object()
    { NoneObj_AL4_object = New_nofields().Obj ;
      NoneObj_AL4_object.Is_NONE_object = true;
	  None_obj = NoneObj_AL4_object.hard_link ;
	  DummyObj_AL4_object = New_nofields().Obj;
	  dummy_obj = DummyObj_AL4_object.hard_link;
	  NoneObj_AL4_object.write = DummyObj_AL4_object;
	  NoneObj_AL4_object.DO = new Noneclass_AL4_object( NoneObj_AL4_object ) ;
	  DummyObj_AL4_object.DO = new Noneclass_AL4_object( DummyObj_AL4_object ) ;
    } // init_class_AL4_object

    public static Ref_obj New_nofields()
	{ AL4_object obj = new AL4_object();
	  // A new object starts with one hard reference (count 2) and weak count 1.
	  obj.hard_link = new Ref_obj(obj, 2);
	  obj.weak_link = new Ref_obj(obj, 1);
	  obj.Write = obj;
	  return obj.hard_link;
	}

   } //AL4_object

   /// <summary>
   /// Per-object method table. Subclasses override CONSTRUCT, DESTRUCT and Erase.
   /// </summary>
   public class Methods_AL4_object
   {   public static int Debug_all_methods_counter;
 	   public int Debug_Total_methods_index; // identify exception for missing method on this place within Visual Studio
 	   public AL4_object This_obj;
 	   public static long CNT_CONSTRUCT;
 	   public static long CNT_DESTRUCT;
       public Methods_AL4_object()
 	   { Debug_Total_methods_index = Debug_all_methods_counter++;
 	   }
       public Methods_AL4_object(AL4_object obj_this)
       { This_obj = obj_this ; }
       // object Erase is virtual so call the deepest descendant virtual destructor, which calls
       // ancestored destructors in the chain, when reference count comes to 0
       public virtual void Erase() 
       { if (This_obj == null) return;
         // Children are erased before this object's own DESTRUCT, whatever their counts.
         if (This_obj.children != null) {
           foreach(Ref_obj O in This_obj.children) O.Obj.DO.Erase();
           This_obj.children.Clear() ;
         }
   	     // The object may be referenced by other links
   	   DESTRUCT();
         // Children created by DESTRUCT are dropped without being erased.
         This_obj.children = null; // destructor may generate new children objects
		 { Ref_obj none = This_obj.NONE_obj_instance() ; 
          // Links still held elsewhere now point at the NONE object, so later access reaches the
          // placeholder rather than a destroyed object.
          This_obj.weak_link.Obj = none.Obj ; // reference to NONE object
          This_obj.hard_link.Obj = none.Obj ; // reference to NONE object
		  This_obj.write = none.Obj.write ; // None object is auto-delete object
          This_obj.hard_link = none ;  // shortcuts for the NONE object
          This_obj.weak_link = none;  
          // Clearing This_obj makes a second Erase call return at once.
          This_obj = null ;
         }
       } // virtual Erase
       
       // This constructor does not assume, that its parameters were assigned 
       public virtual void CONSTRUCT() 
       { // one time initializer
        CNT_CONSTRUCT++;
       } // virtual constructor
       
       // will is read only in destructors
       // call ancestor destructor from method destructor, which was executed as
       // first (the deepest virtual destructor)
       // Auto delete object uses this destructor to save memory
       public virtual void DESTRUCT()  
       { CNT_DESTRUCT++; /* static statistic */
       }//virtual DESTRUCT
       
   } // Methods_AL4_object
  public class AL4_handler
  { public virtual void Handler() { }
  }
  /// <summary>
  /// Method table for the NONE and dummy objects. Erase does nothing, so the placeholders are never
  /// destroyed.
  /// </summary>
  public class Noneclass_AL4_object : Methods_AL4_object
  { 
  public Noneclass_AL4_object(AL4_object obj_this) : base(obj_this) { }
  public override void Erase()  
  { }
  }
  
	// Object with reference count for automatic memory management 
  // It contains necessary pointer to the garbage collected object
  public class Ref_obj 
  {  public AL4_object Obj; // points to the object, which this reference must destroy
		  public int Count;
		       public Ref_obj(AL4_object obj, int count)
					 { Obj = obj; Count = count; }
			   public void Ref_dec_weak()
        { Obj.weak_link.Count -= 2  ;
        }//Ref_dec_weak
         public void Ref_dec_hard() 
         { Obj.hard_link.Count -= 2  ;
           // Only an exact zero triggers erasure. An owned object's odd count skips zero, so such
           // an object is destroyed only through its owner.
           if (Obj.hard_link.Count == 0 ) Obj.DO.Erase() ;
         }//Ref_dec_hard
				 public Ref_obj Owned_by(Ref_obj owner) 
				 { if (owner.Obj.Is_NONE_object) return (this) ; // do not allow to allocate children for None.Obj
           if(owner.Obj.children == null) owner.Obj.children = new List<Ref_obj>();
		   owner.Obj.children.Add(this); 
           Count = Count | 0x1;
           return this;
         }//Owned_by
   } // class Ref_obj
  
  // For generic programming AL4 need object to be a pattern, because
  // parameters are not expanded in the sources!
  public static class Handle_list<T>
  {
    public static int Count(List<T> list) { return list.Count; }
  }
  
  // Class which contains all other record fields as an extension, it is needed
  // for class AL4_list

  public class Record_any
  { public virtual void copy(Record_any source) { }
    public virtual Record_any Clone() { return null; }
  }
} // namespace
