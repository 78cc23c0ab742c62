using System;
using System.Collections.Generic;

namespace AL4
{
  /// <summary>
  /// A list of strings. An index outside [0, Count) reads as "" and writes nothing, as
  /// AL4_system.Array_item_string reads.
  /// </summary>
  public class ArrayStr
  {
    protected List<string> items = new List<string>();
    public int Count { get { return items.Count; } }
    public string get_str(int i)
    { if (i < 0 || i >= items.Count) return "";
      return items[i];
    }
    public void set_str(int i, string s)
    { if (i < 0 || i >= items.Count) return;
      items[i] = s;
    }
    public string this[int i] { get { return get_str(i); } }
    public void Add(string s) { items.Add(s); }
    /// <summary>
    /// i may equal Count, which appends.
    /// </summary>
    public void Insert(int i, string s)
    { if (i < 0 || i > items.Count) return;
      items.Insert(i, s);
    }
    public void Delete(int i)
    { if (i < 0 || i >= items.Count) return;
      items.RemoveAt(i);
    }
  } // ArrayStr
} // namespace
