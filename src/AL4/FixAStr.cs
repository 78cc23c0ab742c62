using System;

namespace AL4
{
  /// <summary>
  /// A list of strings made from an array, as the DATA fields are.
  /// </summary>
  public class FixAStr : ArrayStr
  {
    public FixAStr(string[] data) { items.AddRange(data); }
  } // FixAStr
} // namespace
