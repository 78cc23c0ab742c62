using System;

namespace AL4
{
  /// <summary>
  /// A byte array whose size can be changed; the bytes that fit are kept.
  /// </summary>
  public class DynAByte : ArrayByte
  {
    public void Reallocate(int size) { Array.Resize(ref items, size); }
  } // DynAByte
} // namespace
