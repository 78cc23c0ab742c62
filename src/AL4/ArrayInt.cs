using System;

namespace AL4
{
  /// <summary>
  /// An array of ints. An index outside [0, Count) reads as 0 and writes nothing.
  /// </summary>
  public class ArrayInt
  {
    private int[] items;
    public ArrayInt(int size) { items = new int[size]; }
    public int Count { get { return items.Length; } }
    public int get_int(int i) { return AL4_system.Array_item_int(items, items.Length, i); }
    public void set_int(int i, int v)
    { if (i < 0 || i >= items.Length) return;
      items[i] = v;
    }
  } // ArrayInt
} // namespace
