using System;

namespace AL4
{
  /// <summary>
  /// A growing list of strings.
  /// </summary>
  public class DynAStr : ArrayStr
  {
    public void Clear() { items.Clear(); }
    /// <summary>
    /// Deletes the items from..to, both included and clamped to the list.
    /// </summary>
    public void Delete_range(int from, int to)
    { if (from < 0) from = 0;
      if (to >= items.Count) to = items.Count - 1;
      if (to < from) return;
      items.RemoveRange(from, to - from + 1);
    }
    public bool Contains(string s) { return IndexOf(s) >= 0; }
    /// <summary>
    /// Ordinal search (List's default string comparer); -1 when absent.
    /// </summary>
    public int IndexOf(string s) { return items.IndexOf(s); }
  } // DynAStr
} // namespace
