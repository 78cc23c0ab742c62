using System;
using System.Collections.Generic;

namespace AL4
{
  /// <summary>
  /// A list of hard references. What it stores it counts (+2 on the hard link), and what it drops
  /// or replaces it releases with Ref_dec_hard, so an object it holds is not erased.
  /// </summary>
  public class DynAObjHard
  {
    private List<Ref_obj> items = new List<Ref_obj>();
    private Ref_obj none;
    public DynAObjHard(Ref_obj None_ref) { none = None_ref; }
    public int Count { get { return items.Count; } }
    public void Add(Ref_obj X)
    { X.Obj.hard_link.Count += 2;
      items.Add(X.Obj.hard_link);
    }
    /// <summary>
    /// An index outside [0, Count) gives the NONE reference.
    /// </summary>
    public Ref_obj get_obj(int i)
    { if (i < 0 || i >= items.Count) return none;
      return items[i];
    }
    /// <summary>
    /// The new object is counted before the old one is released, so storing an object over
    /// itself cannot erase it.
    /// </summary>
    public void set_obj(int i, Ref_obj X)
    { if (i < 0 || i >= items.Count) return;
      X.Obj.hard_link.Count += 2;
      Ref_obj old = items[i];
      items[i] = X.Obj.hard_link;
      old.Ref_dec_hard();
    }
    public void Clear()
    { List<Ref_obj> old = items;
      items = new List<Ref_obj>();
      foreach (Ref_obj R in old) R.Ref_dec_hard();
    }
  } // DynAObjHard
} // namespace
