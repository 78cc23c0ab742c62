using System;

namespace AL4
{
  /// <summary>
  /// An array of bytes. An index outside [0, Count) reads as 0 and writes nothing.
  /// </summary>
  public class ArrayByte
  {
    protected byte[] items = new byte[0];
    public int Count { get { return items.Length; } }
    public byte get_byte(int i) { return AL4_system.Array_item_byte(items, items.Length, i); }
    public void set_byte(int i, byte b)
    { if (i < 0 || i >= items.Length) return;
      items[i] = b;
    }
  } // ArrayByte
} // namespace
